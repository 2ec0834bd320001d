/*
 * Reports whether a given email address is considered valid.
 */
namespace PrinoTia.Model.Providers.Interfaces
{
    public interface IEmailValidationProvider
    {
        bool IsEmailValid(string email);
    }
}
