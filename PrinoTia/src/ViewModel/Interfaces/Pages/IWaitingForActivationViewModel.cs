/*
 * Marker type by which the waiting-for-activation page's view model is resolved and shown.
 */
namespace PrinoTia.ViewModel.Interfaces.Pages
{
    public interface IWaitingForActivationViewModel : IPageViewModel
    {
    }
}
