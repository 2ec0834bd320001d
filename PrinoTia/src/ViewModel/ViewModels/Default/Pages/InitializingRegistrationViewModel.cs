namespace PrinoTia.ViewModel.ViewModels.Default.Pages
{
    /// <summary>
    /// The "please wait" page, shown while the registration is being checked or sent.
    /// </summary>
    public class InitializingRegistrationViewModel : PageViewModel, Interfaces.Pages.IInitializingRegistrationViewModel
    {
    }
}
