using AbCommons.ViewModels;
using PrinoTia.ViewModel.Interfaces.Pages;

namespace PrinoTia.ViewModel.ViewModels.Default.Pages
{
    /// <summary>
    /// Base of the pages: the registration view model tells each page whether it is the one shown.
    /// </summary>
    public abstract class PageViewModel : BaseViewModel, IPageViewModel
    {
        private bool _isShown;

        public bool IsShown
        {
            get => _isShown;
            set => SetProperty(ref _isShown, value);
        }
    }
}
