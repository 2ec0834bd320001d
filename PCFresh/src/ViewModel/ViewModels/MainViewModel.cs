using System;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using PCFresh.Model.Enums;
using PCFresh.View.Controls.Menu;

namespace PCFresh.ViewModel.ViewModels
{
    /// <summary>
    /// Keeps the current screen of the main window and tells the window when it changes.
    /// It starts on the dashboard.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        private PcfView _currentView = PcfView.Dashboard;

        public MainViewModel()
        {
            MenuClickCommand = new RelayCommand(OnMenuClick);
        }

        /// <summary>
        /// Raised on every navigation with the target screen, whether to show it fullscreen and its parameter.
        /// </summary>
        public event ViewChanged ViewChanged;

        public PcfView CurrentView
        {
            get => _currentView;
            private set => SetProperty(ref _currentView, value);
        }

        /// <summary>
        /// Executed by the side menu's buttons with the clicked button as parameter.
        /// </summary>
        public ICommand MenuClickCommand { get; }

        public void InvokeViewChanged(PcfView view, bool fullscreen = false, object parameter = null)
        {
            CurrentView = view;
            ViewChanged?.Invoke(view, fullscreen, parameter);
        }

        /// <summary>
        /// The older screen enum: its members are mapped by name (the numbers of the two enums part at Manual);
        /// Manual has no screen of its own and shows the help.
        /// </summary>
        public void InvokeViewChanged(View view, bool fullscreen = false, object parameter = null)
        {
            InvokeViewChanged(Enum.TryParse(view.ToString(), out PcfView target) ? target : PcfView.Help, fullscreen, parameter);
        }

        private void OnMenuClick(object parameter)
        {
            if (parameter is MenuToggleButton { View: { } view })
            {
                InvokeViewChanged(view);
            }
        }
    }
}
