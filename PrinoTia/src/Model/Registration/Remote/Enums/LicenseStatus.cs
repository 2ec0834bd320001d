/*
 * License check results whose numbers equal HTTP status codes, with Unknown as zero.
 */
namespace PrinoTia.Model.Registration.Remote.Enums
{
    public enum LicenseStatus
    {
        Unknown = 0,

        Activated = 200,
        InvalidAccessToken = 403,
        NotAcceptable = 406,
        CampaignOrLicenseExpired = 410,
        CampaignInactiveOrTooManyActivations = 423,
        ServerError = 500
    }
}
