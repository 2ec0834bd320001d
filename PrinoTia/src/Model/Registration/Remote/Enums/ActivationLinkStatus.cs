/*
 * Outcomes of an activation link request; the default zero value is InvalidInformation, not
 * Created.
 */
namespace PrinoTia.Model.Registration.Remote.Enums
{
    public enum ActivationLinkStatus
    {
        InvalidInformation,
        InvalidAccessToken,
        TooManyRequests,
        ServerError,
        Created
    }
}
