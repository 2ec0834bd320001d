using AbCommons.ViewModels;

namespace AbNotification.ViewModel.ViewModels
{
    /// <summary>
    /// Base of the notifications' view models: the title and whether the host shows a close button.
    /// </summary>
    public class NotificationViewModel : BaseViewModel
    {
        private string _title;
        private bool _isCloseButtonVisible;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsCloseButtonVisible
        {
            get => _isCloseButtonVisible;
            set => SetProperty(ref _isCloseButtonVisible, value);
        }
    }
}
