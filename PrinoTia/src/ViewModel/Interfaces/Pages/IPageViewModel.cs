namespace PrinoTia.ViewModel.Interfaces.Pages
{
    /// <summary>
    /// A page of the registration window.
    /// </summary>
    public interface IPageViewModel
    {
        /// <summary>
        /// True while the page is the one shown.
        /// </summary>
        bool IsShown { get; set; }
    }
}
