using System;
using System.Windows;
using System.Windows.Input;

namespace PCFresh.ViewModel.Commands
{
    /// <summary>
    /// Base of the main window's commands: they act on the application's main window.
    /// </summary>
    public abstract class ApplicationCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => Application.Current?.MainWindow != null;

        public void Execute(object parameter) => Execute(Application.Current.MainWindow);

        protected abstract void Execute(Window window);
    }

    /// <summary>
    /// Closes the main window (which may ask whether to close to the tray).
    /// </summary>
    public class CloseApplicationCommand : ApplicationCommand
    {
        protected override void Execute(Window window) => window.Close();
    }

    /// <summary>
    /// Brings the main window back, e.g. from the tray.
    /// </summary>
    public class ShowApplicationCommand : ApplicationCommand
    {
        protected override void Execute(Window window)
        {
            window.Show();
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }

            window.Activate();
        }
    }

    public class MinimizeApplicationCommand : ApplicationCommand
    {
        protected override void Execute(Window window) => window.WindowState = WindowState.Minimized;
    }

    /// <summary>
    /// Switches the main window between maximised and normal size.
    /// </summary>
    public class ToggleApplicationSizeCommand : ApplicationCommand
    {
        protected override void Execute(Window window) =>
            window.WindowState = window.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
    }
}
