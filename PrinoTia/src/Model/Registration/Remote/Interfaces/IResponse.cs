/*
 * Response texts: one meant for the customer and a general message.
 */
namespace PrinoTia.Model.Registration.Remote.Interfaces
{
    public interface IResponse
    {
        string CustomerMessage { get; }
        string Message { get; }
    }
}
