namespace PrinoTia.ViewModel.Enums
{
    /// <summary>
    /// The pages of the registration window; one is shown at a time.
    /// </summary>
    public enum RegistrationPage
    {
        PleaseWait,
        OnlineRegistration,
        UnlockKey,
        WaitingForActivation,
        Success,
        Error
    }
}
