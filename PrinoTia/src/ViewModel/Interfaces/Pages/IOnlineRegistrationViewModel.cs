/*
 * Marker type by which the e-mail registration page's view model is resolved and shown.
 */
namespace PrinoTia.ViewModel.Interfaces.Pages
{
    public interface IOnlineRegistrationViewModel : IPageViewModel
    {
    }
}
