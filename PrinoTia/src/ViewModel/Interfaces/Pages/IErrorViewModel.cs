/*
 * Marker type by which the error page's view model is resolved and shown.
 */
namespace PrinoTia.ViewModel.Interfaces.Pages
{
    public interface IErrorViewModel : IPageViewModel
    {
    }
}
