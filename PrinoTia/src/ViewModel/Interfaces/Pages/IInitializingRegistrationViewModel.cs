/*
 * Marker type by which the "please wait" page's view model is resolved and shown.
 */
namespace PrinoTia.ViewModel.Interfaces.Pages
{
    public interface IInitializingRegistrationViewModel : IPageViewModel
    {
    }
}
