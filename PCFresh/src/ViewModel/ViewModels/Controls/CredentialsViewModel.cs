using AbCommons.ViewModels;

namespace PCFresh.ViewModel.ViewModels.Controls
{
    /// <summary>
    /// Log-in credentials of the settings screen. The settings view imports it statically; it has no members yet.
    /// </summary>
    public class CredentialsViewModel : BaseViewModel
    {
    }
}
