namespace PrinoTia.ViewModel.Enums
{
    /// <summary>
    /// The messages the registration view models send one another through the mediator (parameter in brackets).
    /// </summary>
    public enum MediatorMessage
    {
        /// <summary>Show a page (RegistrationPage).</summary>
        ShowPage,
        /// <summary>Show the error page with a text (string).</summary>
        ShowError,
        /// <summary>The registration is over, the window may close (RegistrationStatus).</summary>
        RegistrationFinished,
        /// <summary>The registration window was closed.</summary>
        RegistrationWindowClosed
    }
}
