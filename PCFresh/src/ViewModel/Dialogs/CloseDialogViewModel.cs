using System.Windows;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbGui.Controls.Dialogs.AbMessageBox;
using AbGui.Controls.Dialogs.AbMessageBox.Interfaces;

namespace PCFresh.ViewModel.Dialogs
{
    public class CloseDialogViewModel : BaseViewModel, IAbMessageBoxResultCommand
    {
        private bool _doNotShowAgain;

        #region commands
        /// <summary>
        /// Gets the <see cref="ICommand"/> to shut down the application.
        /// </summary>
        public ICommand ExitCommand { get; }

        /// <summary>
        /// Gets the <see cref="ICommand"/> to minimize the main GUI.
        /// </summary>
        public ICommand MinimizeCommand { get; }

        /// <summary>
        /// Gets the <see cref="ICommand"/> to cancel the Dialog. 
        /// </summary>
        public ICommand CancelCommand { get; }
        #endregion

        #region properties and events
        /// <summary>
        /// <see cref="ButtonClicked"/>
        /// </summary>
        public event ButtonClicked ButtonClicked;

        /// <summary>
        /// Gets or sets the property to save the information to show the dialog.
        /// </summary>
        public bool DoNotShowAgain
        {
            // The getter re-reads the setting on every access, so it always reflects the stored
            // value even if the setting changed elsewhere.
            get
            {
                // The stored setting is the inverse: "do not show again" is true when closing to
                // the tray should not notify.
                _doNotShowAgain = !App.Settings.NotifyOnCloseToTray;
                return _doNotShowAgain;
            }

            set
            {
                // The setting is written only when the value actually changes, keeping the two
                // inverted values in step.
                if (SetProperty(ref _doNotShowAgain, value))
                {
                    App.Settings.NotifyOnCloseToTray = !value;
                }
            }
        }

        #endregion

        public CloseDialogViewModel()
        {
            // Exit, minimize and cancel map to Yes, No and Cancel; the dialog host reads these
            // results, so the mapping must stay fixed.
            ExitCommand = new RelayCommand(c => { ButtonClicked?.Invoke(this, new MessageBoxResultArgs(MessageBoxResult.Yes)); });
            MinimizeCommand = new RelayCommand(c => { ButtonClicked?.Invoke(this, new MessageBoxResultArgs(MessageBoxResult.No)); });
            CancelCommand = new RelayCommand(c => { ButtonClicked?.Invoke(this, new MessageBoxResultArgs(MessageBoxResult.Cancel)); });
        }
    }
}
