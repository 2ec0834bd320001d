using System.Windows;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbGui.Controls.Dialogs.AbMessageBox;
using AbGui.Controls.Dialogs.AbMessageBox.Interfaces;

namespace PCFresh.ViewModel.Dialogs
{
    public class DeleteBackupDialogViewModel : BaseViewModel, IAbMessageBoxResultCommand
    {
        #region commands
        /// <summary>
        /// Gets the <see cref="ICommand"/> to confirm the dialog.
        /// </summary>
        public ICommand YesCommand { get; }

        /// <summary>
        /// Gets the <see cref="ICommand"/> to cancel the dialog.
        /// </summary>
        public ICommand NoCommand { get; }

        #endregion

        #region properties and events
        /// <summary>
        /// <see cref="ButtonClicked"/>
        /// </summary>
        public event ButtonClicked ButtonClicked;

        #endregion
        public DeleteBackupDialogViewModel()
        {
            // Only Yes confirms deleting the backup; No closes the dialog without deleting.
            YesCommand = new RelayCommand(c => { ButtonClicked?.Invoke(this, new MessageBoxResultArgs(MessageBoxResult.Yes)); });
            NoCommand = new RelayCommand(c => { ButtonClicked?.Invoke(this, new MessageBoxResultArgs(MessageBoxResult.No)); });
        }
    }
}
