using JalbeTro.Model.RestorePoint;
using JalbeTro.Service;
using AbCommons.Models;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using System.Collections.Generic;

namespace JalbeTro
{
    /// <summary>
    /// Front end over two stores: dated JSON backups of changed settings, and Windows system
    /// restore points.
    /// </summary>
    public class BackupController
    {
        private readonly RestorePointManager _rpManager;
        private readonly BackupManager _backupManager;

        public BackupController(AppInformation appInfo, ILanguage language, IAbLog log)
        {
            _rpManager = new RestorePointManager(log);
            _backupManager = new BackupManager(appInfo, language, log);
        }

        /// <summary>
        /// With this constructor only the restore point members work; GetBackups, Backup, Restore
        /// and Delete need the other constructor.
        /// </summary>
        public BackupController(IAbLog log)
        {
            _rpManager = new RestorePointManager(log);
        }

        public List<Model.BackupContainer> GetBackups()
        {
            return _backupManager.GetBackups();
        }

        public void Backup(List<Model.BackupEntry> entries)
        {
            _backupManager.BackupFiles(entries);
        }

        public void Restore(Model.BackupContainer container)
        {
            _backupManager.RestoreFiles(container);
        }

        public void Delete(Model.BackupContainer container)
        {
            _backupManager.DeleteBackup(container);
        }

        public void CreateRestorePoint()
        {
            // Blocks the caller until WMI reports a new newest restore point (at most two minutes).
            _rpManager.CreateRestorePoint_WMI(RestorePointManager.InitialDescription, RestoreType.ApplicationInstall);
        }

        /// <summary>
        /// True when a restore point has the description <see cref="CreateRestorePoint"/> writes.
        /// A failed WMI query counts as false.
        /// </summary>
        public bool InitialBackupExists()
        {
            return _rpManager.HasInitialRestorePoint();
        }

    }
}
