using System.Windows.Input;

namespace PrinoTia.ViewModel.Interfaces.Pages
{
    /// <summary>
    /// Offline activation by an unlock key that fits the user's name.
    /// </summary>
    public interface IUnlockKeyViewModel : IPageViewModel
    {
        string Name { get; set; }
        string UnlockKey { get; set; }
        string ErrorMessage { get; }
        ICommand UnlockCommand { get; }
    }
}
