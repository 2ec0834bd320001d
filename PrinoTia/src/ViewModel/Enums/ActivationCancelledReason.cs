/*
 * Why an activation was cancelled; None, the zero value, means no reason.
 */
namespace PrinoTia.ViewModel.Enums
{
    public enum ActivationCancelledReason
    {
        None,
        ChangeEmailAddress,
        ResendEmail,
        Error
    }
}
