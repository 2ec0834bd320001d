using System;
using System.Threading.Tasks;
using System.Windows;
using AbGui.Controls.Dialogs.AbMessageBox.Interfaces;

namespace AbGui.Controls.Dialogs.AbMessageBox
{
    public static class AbMessageBox
    {
        /// <summary>
        /// Shows the content as a modal dialog over the main window. The task completes when the dialog closes,
        /// with the result the content's view model (its DataContext, an <see cref="IAbMessageBoxResultCommand"/>)
        /// raised through ButtonClicked, or <see cref="MessageBoxResult.None"/> when it was closed otherwise.
        /// The content brings its own buttons, so <paramref name="buttons"/> adds none.
        /// </summary>
        public static Task<MessageBoxResult> ShowInternalAsync(object content, string title, MessageBoxButton buttons)
        {
            var completion = new TaskCompletionSource<MessageBoxResult>();
            var result = MessageBoxResult.None;
            var dialog = new Window
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Title = title ?? string.Empty,
                Content = content
            };

            if ((content as FrameworkElement)?.DataContext is IAbMessageBoxResultCommand command)
            {
                ButtonClicked onButtonClicked = (sender, e) =>
                {
                    result = e.Result;
                    dialog.Close();
                };
                command.ButtonClicked += onButtonClicked;
                dialog.Closed += (sender, e) => command.ButtonClicked -= onButtonClicked;
            }

            dialog.Closed += (sender, e) => completion.TrySetResult(result);

            // Shown after the caller got the task, so its await returns to the caller at once.
            dialog.Dispatcher.BeginInvoke(new Action(() => dialog.ShowDialog()));
            return completion.Task;
        }
    }
}
