/*
 * Outcomes of a newsletter membership check; the default zero value is InvalidInformation, not Ok.
 */
namespace PrinoTia.Model.Registration.Remote.Enums
{
    public enum UserInNewsletterStatus
    {
        InvalidInformation,
        InvalidAccessToken,
        EmailBlacklisted,
        NotInNewsletter,
        TooManyRequests,
        ServerError,
        Ok
    }
}
