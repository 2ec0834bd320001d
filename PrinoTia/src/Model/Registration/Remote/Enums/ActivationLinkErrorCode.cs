/*
 * Reasons an activation link request can fail; None, the default zero value, means no error.
 */
namespace PrinoTia.Model.Registration.Remote.Enums
{
    public enum ActivationLinkErrorCode
    {
        None,
        NoEmail,
        NoCultureInfo,
        InvalidCultureInfo,
        InvalidEmailAddress,
        EmailOnBlacklist,
        InvalidCustomerTag,
        Error
    }
}
