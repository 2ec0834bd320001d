/*
 * Hosts one screen at a time: the constructor subscribes ShowView to the view model's ViewChanged
 * and shows the current view at once, and each ShowView builds a new screen through CreateView and
 * marks the matching side-menu item. Closing is shared with the tray: OnClosing cancels and then
 * asks or hides, and the _exit flag lets a second Close pass through.
 */
using System;
using System.ComponentModel;
using System.Windows;
using AbGui.Controls.Dialogs.AbMessageBox;
using MinoDor;
using PCFresh.Helper;
using PCFresh.Model.Enums;
using PCFresh.View.Dialogs;
using PCFresh.View.Views;
using PCFresh.ViewModel.Dialogs;
using PCFresh.ViewModel.ViewModels;
using TelriTec.Models.Hardware;
using Forms = System.Windows.Forms;

namespace PCFresh.View.Windows
{
    /// <summary>
    /// The main window: side menu, title bar and the current screen, which it changes whenever the
    /// <see cref="MainViewModel"/> navigates.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly MainViewModel _viewModel = new MainViewModel();
        /// <summary>
        /// Created on the first move to the tray and reused; disposed only when the window really
        /// closes.
        /// </summary>
        private Forms.NotifyIcon _trayIcon;
        /// <summary>
        /// Set only when the close dialog answers Yes, so the Close that follows is not cancelled
        /// again.
        /// </summary>
        private bool _exit;

        public MainWindow()
        {
            // Set before InitializeComponent so the XAML bindings resolve against the view model
            // from the start.
            DataContext = _viewModel;
            InitializeComponent();
            // App.OnStartup sets AppInformation before it constructs this window.
            Title = AbstractApplication.AppInformation.Title;

            _viewModel.ViewChanged += ShowView;
            ShowView(_viewModel.CurrentView, false, null);
        }

        private void ShowView(PcfView view, bool fullscreen, object parameter)
        {
            // Every navigation creates a fresh screen object, so the previous screen's state is
            // dropped.
            ScreenHost.Content = CreateView(view, parameter);

            // Menu items are matched by name: a PcfView member with no View member of the same
            // name leaves the menu selection as it was.
            if (Enum.TryParse(view.ToString(), out ViewModel.ViewModels.View menuView))
            {
                SideMenu.SelectMenuItem(menuView);
            }
        }

        private object CreateView(PcfView view, object parameter)
        {
            switch (view)
            {
                case PcfView.Dashboard: return new DashboardView();
                case PcfView.Settings: return new SettingsView();
                case PcfView.Backup: return new BackupView();
                case PcfView.PowerNow: return new PowerNowView();
                case PcfView.Performance: return new PerformanceView();
                case PcfView.Services: return new ServiceView();
                case PcfView.Adjustments: return new AdjustmentsView();
                case PcfView.MiniTools: return new MiniToolsView { DataContext = new MiniToolsViewModel(_viewModel) };
                case PcfView.Autorun: return new AutorunView();
                case PcfView.AutorunCreate: return new AutorunBackView();
                case PcfView.SystemInformation: return new SystemInformationView();
                case PcfView.OpenWithList: return new OpenWithListView();
                case PcfView.DiskspaceConsumption: return new DiskSpaceConsumptionView();
                case PcfView.Assistant: return new AssistantView();
                case PcfView.MemoryOptimization: return new MemoryOptimizationView();
                // The parameter must be a DiskDrive or null; any other type makes the cast throw.
                case PcfView.SMARTdata: return new SMARTDataView((DiskDrive)parameter);
                case PcfView.ExplorerEditor: return new ExplorerNavigationEditorView();
                case PcfView.Developer: return new DeveloperView();
                // Help and the login screen have no screen of their own.
                default: return new ErrorPageView();
            }
        }

        /// <summary>
        /// With closing to the tray set, the window goes to the tray; when the user wants to be asked, the close
        /// dialog decides: Yes exits, No goes to the tray, Cancel stays.
        /// </summary>
        protected override async void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (_exit || !App.Settings.CloseToTray)
            {
                _trayIcon?.Dispose();
                return;
            }

            // Cancel is set before the await because WPF reads it when OnClosing returns at its
            // first await; setting it later would not stop the close.
            e.Cancel = true;
            // No is the default, so without the dialog the window goes to the tray.
            var result = MessageBoxResult.No;
            if (App.Settings.NotifyOnCloseToTray)
            {
                result = await AbMessageBox.ShowInternalAsync(new CloseDialog { DataContext = new CloseDialogViewModel() }, null, MessageBoxButton.YesNoCancel);
            }

            if (result == MessageBoxResult.Yes)
            {
                // Set before Close, so the re-entered OnClosing takes the early exit.
                _exit = true;
                Close();
            }
            else if (result == MessageBoxResult.No)
            {
                // Cancel, or any other answer, leaves the window open and visible.
                MinimizeToTray();
            }
        }

        private void MinimizeToTray()
        {
            if (_trayIcon == null)
            {
                _trayIcon = new Forms.NotifyIcon { Icon = System.Drawing.SystemIcons.Application, Text = Title };
                _trayIcon.DoubleClick += (sender, args) => CommandHelper.ShowApplication.Execute(null);
            }

            _trayIcon.Visible = true;
            // Hide keeps the window and its state alive; the tray icon's double-click brings it
            // back.
            Hide();
        }
    }
}
