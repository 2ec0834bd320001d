using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbGui.Controls.Dialogs.AbMessageBox;
using JalbeTro;
using JalbeTro.Model;
using MinoDor;
using PCFresh.View.Dialogs;
using PCFresh.ViewModel.Dialogs;

namespace PCFresh.ViewModel.ViewModels
{
    /// <summary>
    /// The backup screen: the daily backups of changed settings, which can be restored or deleted,
    /// and a Windows restore point on request.
    /// </summary>
    public class BackupViewModel : BaseViewModel
    {
        private readonly BackupController _backupController;

        private List<BackupContainer> _backups = new();

        public BackupViewModel()
        {
            _backupController = new BackupController(AbstractApplication.AppInformation, AbstractApplication.Language, AbstractApplication.Log);

            RestoreCommand = new RelayCommand(p => _backupController.Restore((BackupContainer) p));
            DeleteCommand = new RelayCommand(Delete);
            CreateRestorePointCommand = new RelayCommand(p => Task.Run(_backupController.CreateRestorePoint));

            UpdateBackups();
        }

        #region Properties

        public List<BackupContainer> Backups
        {
            get => _backups;
            private set => SetProperty(ref _backups, value);
        }

        /// <summary>
        /// Sets every value of the backup (parameter) back to what it was before the change.
        /// </summary>
        public ICommand RestoreCommand { get; }

        /// <summary>
        /// Deletes the backup (parameter) once the user confirms it.
        /// </summary>
        public ICommand DeleteCommand { get; }

        /// <summary>
        /// Creates a Windows restore point; this runs in the background, as it may take minutes.
        /// </summary>
        public ICommand CreateRestorePointCommand { get; }

        #endregion Properties

        #region Private Methods

        private void UpdateBackups()
        {
            // The controller gives null when there are no backups yet.
            Backups = _backupController.GetBackups() ?? new List<BackupContainer>();
        }

        private async void Delete(object parameter)
        {
            if (await AbMessageBox.ShowInternalAsync(new DeleteBackupDialog { DataContext = new DeleteBackupDialogViewModel() }, null, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                _backupController.Delete((BackupContainer) parameter);
                UpdateBackups();
            }
        }

        #endregion Private Methods
    }
}
