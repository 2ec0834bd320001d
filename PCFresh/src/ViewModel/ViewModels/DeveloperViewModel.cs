/*
 * Exposes two commands that each open a custom dialog through AbMessageBox.ShowInternalAsync on
 * the UI dispatcher, then report the chosen button in a standard MessageBox. The delete command
 * offers Yes and No, and the close command offers Yes, No and Cancel.
 */
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbGui.Controls.Dialogs.AbMessageBox;
using PCFresh.View.Dialogs;
using PCFresh.ViewModel.Dialogs;
using System;
using System.Windows;
using System.Windows.Input;

namespace PCFresh.ViewModel.ViewModels
{
    public class DeveloperViewModel : BaseViewModel
    {
        public ICommand CloseDialogCommand { get; }
        public ICommand DeleteDialogCommand { get; }

        public DeveloperViewModel()
        {
            CloseDialogCommand = new RelayCommand(CloseDialog);
            DeleteDialogCommand = new RelayCommand(DeleteDialog);
        }

        private void DeleteDialog(object obj)
        {
            // Invoke runs the async lambda on the UI thread but returns once the lambda reaches
            // its await, so the command finishes before the dialog is answered.
            Application.Current.Dispatcher.Invoke(
                           async () =>
                           {
                               // Any result other than Yes goes to the NO branch.
                               if (await AbMessageBox.ShowInternalAsync(new DeleteBackupDialog { DataContext = new DeleteBackupDialogViewModel() }, null, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                               {
                                   MessageBox.Show("You pressed YES");
                               }
                               else
                               {
                                   MessageBox.Show("You pressed NO");
                               }
                           });
        }

        private void CloseDialog(object obj)
        {
            Application.Current.Dispatcher.Invoke(
                            async () =>
                            {
                                var result = await AbMessageBox.ShowInternalAsync(new CloseDialog { DataContext = new CloseDialogViewModel() }, null, MessageBoxButton.YesNoCancel);
                                // The result is shown by its enum name, such as Cancel.
                                MessageBox.Show($"You pressed {result}");
                            });
        }
    }
}
