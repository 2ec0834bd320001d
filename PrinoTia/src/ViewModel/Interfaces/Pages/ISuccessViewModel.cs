/*
 * Marker type by which the success page's view model is resolved and shown.
 */
namespace PrinoTia.ViewModel.Interfaces.Pages
{
    public interface ISuccessViewModel : IPageViewModel
    {
    }
}
