/*
 * Saves, merges, restores and deletes the day's configuration backups, which FileService keeps as
 * a list of named containers in one JSON file. BackupFiles uses the loaded list to decide whether
 * to write a fresh file, append today's container, or merge into it. RestoreFiles puts each
 * entry's first old value back through the service or performance controller. Today's container is
 * found by a name built from a translated label plus the short date at construction, the same way
 * FileService names the containers it creates. Every lookup reloads the file, so nothing is cached
 * between calls.
 */
using JalbeTro.Model;
using AbCommons.Models;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using DorraVik;
using DorraVik.Model.Enums;
using PerformanceManager;
using PerformanceManager.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JalbeTro.Service
{
    internal class BackupManager
    {

        private readonly FileService _fileService;
        private readonly AppInformation _appInfo;
        /// <summary>
        /// Fixed at construction: if the process runs past midnight, new backups still go into the
        /// container named for the day this object was created.
        /// </summary>
        private readonly string _backupName;
        private readonly IAbLog _log;
        private readonly AbServiceController _serviceController;
        private readonly PerformanceController _performanceController;

        internal BackupManager(AppInformation appInfo, ILanguage language, IAbLog log)
        {
            _log = log;
            _appInfo = appInfo;
            _backupName = language.GetTranslation("JalbeTro.Backup") + " " + DateTime.Now.ToShortDateString();
            _fileService = new FileService(_appInfo, language, log);
            _serviceController = new AbServiceController(log);
            _performanceController = new PerformanceController(language, log);
        }

        #region Backup

        internal void BackupFiles(List<BackupEntry> entries)
        {
            // Null or empty input writes nothing, so this method never stores a container without
            // entries.
            if (entries == null || entries.Count == 0)
            {
                _log?.Info("No Entries to backup");
                return;
            }
            try
            {

                // GetBackups returns null when the folder or file is missing. That case falls to
                // the else branch and writes a new file, and an empty stored list takes the same
                // branch.
                var backups = GetBackups();
                //At least one container was found
                if (backups?.Any() == true)
                {
                    //The special container wasn't found --> create a new one
                    if (GetBackup(_backupName) == null)
                    {
                        AddDailyBackup(entries);
                        _log?.Info("Backup successful");
                    }
                    //The special container was found --> update it
                    else
                    {
                        UpdateDailyBackup(entries);
                        _log?.Info("Backup successful");
                    }
                }
                else
                {
                    CreateDailyBackup(entries);
                    _log?.Info("Backup successful");
                }
            }
            catch (FileNotFoundException)
            {
                // CreateJSONBackupContainer writes a list holding only this one container,
                // replacing whatever the file held.
                try
                {
                    CreateDailyBackup(entries);
                    _log?.Info("Backup successful");
                }
                catch (Exception ex)
                {
                    _log?.Error("Backup failed: ", ex);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the caller cannot tell a failed backup
                // from a successful one.
                _log?.Error("Backup failed: ", ex);
            }
        }

        #endregion Backup

        #region Restore

        /// <summary>
        /// Exceptions are not caught here. One failing entry, such as a start-mode text that
        /// Enum.Parse rejects, ends the loop and leaves the later entries unapplied.
        /// </summary>
        internal void RestoreFiles(BackupContainer container)
        {
            foreach (BackupEntry entry in container.Entries)
            {
                // Only the first element of OldValue is restored, and it is handled as text and
                // parsed per target type below.
                string oldValue = entry?.OldValue[0]?.ToString();
                // An empty value is logged; a service entry with it is skipped, any other entry
                // is still applied.
                if (String.IsNullOrEmpty(oldValue))
                {
                    _log?.Info("Old value for '" + entry?.Name + "' was empty/null.");
                }

                // Entry types other than Service and Performance match no case and are skipped.
                switch (entry.Type)
                {
                    case BackupTargetType.Service:
                        if (String.IsNullOrEmpty(oldValue))
                        {
                            break;
                        }
                        // Enum.Parse accepts a ServiceStartType member name or a numeric string,
                        // and throws for anything else.
                        _serviceController.GetService(entry.Name).ChangeStartMode((ServiceStartType)Enum.Parse(typeof(ServiceStartType), oldValue));
                        _log?.Info("service restored to: " + (oldValue ?? "null"));

                        break;
                    case BackupTargetType.Performance:
                        // A name the performance controller does not resolve gives null and is
                        // skipped without a log line.
                        var performance = _performanceController.GetPerformanceEntry(entry.Name);
                        if (performance != null)
                        {

                            // The order of these parses picks the Change overload. For example,
                            // "42" goes to Change(int), "5000000000" overflows int and goes to
                            // Change(long), and "High", an empty value or null reaches
                            // Change(string) unchanged.
                            if (Int32.TryParse(oldValue, out var i32Value))
                            {
                                performance.Change(i32Value);
                            }
                            else if (Int64.TryParse(oldValue, out var i64Value))
                            {
                                performance.Change(i64Value);
                            }
                            else if (byte.TryParse(oldValue, out var byteValue))
                            {
                                performance.Change(byteValue);
                            }
                            else
                            {
                                performance.Change(oldValue);
                            }
                            _log?.Info($"Performance Entry '{entry.Name}' restored to: {oldValue ?? "null"}");
                        }
                        break;
                }
            }
        }
        #endregion Restore

        #region Helper
        private void CreateDailyBackup(List<BackupEntry> entries)
        {
            _log?.Info("Backup: Create Daily Backup");
            _fileService.CreateJSONBackupContainer(entries);
        }

        private void AddDailyBackup(List<BackupEntry> entries)
        {
            _log?.Info("Backup: Add Daily Backup");
            _fileService.AddJSONBackupContainer(entries);
        }

        /// <summary>
        /// Merges entries into today's container by Name, using the first match only. The stored
        /// old value (the day's start) is kept. Example: stored Old=[A], New=[B] with incoming
        /// Old=[B], New=[C] ends as Old=[A], New=[C].
        /// </summary>
        private void UpdateDailyBackup(List<BackupEntry> entries)
        {
            // Reloads and deserializes the file again. BackupFiles has just confirmed this
            // container exists.
            BackupContainer dailyBackup = GetBackup(_backupName);

            //Set Date to current date
            dailyBackup.Date = DateTime.Now;

            // New names are collected here and appended after the loop, so each incoming entry is
            // matched only against entries already stored. Two incoming entries with the same new
            // name are both added.
            List<BackupEntry> newEntries = new List<BackupEntry>();

            foreach (var newEntry in entries)
            {

                //If entry is already existing update its value and date
                var sameEntries = dailyBackup.Entries.Where(entry => entry.Name.Equals(newEntry.Name));
                // string.Equals is ordinal and case-sensitive, so names differing only in case
                // count as different entries.
                if (sameEntries.Count() > 0)
                {
                    var sameEntry = sameEntries.First();
                    //Update the daily backup with the new value of the entry
                    //Only update if new config is not equal to the old config of this day
                    for (int i = 0; i < sameEntry.NewValue.Length; i++)
                    {
                        // The loop runs over the stored NewValue length, so the incoming NewValue
                        // needs at least that many elements, and any extra incoming elements are
                        // ignored.
                        if (!sameEntry.NewValue[i].Equals(newEntry.NewValue[i]))
                        {
                            sameEntry.NewValue[i] = newEntry.NewValue[i];
                        }
                    }
                }
                else
                {
                    newEntries.Add(newEntry);
                }
            }

            dailyBackup.Entries.AddRange(newEntries);

            _log?.Info("Backup: Update Daily Backup");
            // FileService swaps in this container in place of the stored one with the same name
            // and rewrites the file.
            _fileService.UpdateJSONBackupContainer(dailyBackup);
        }
        #endregion Helper

        internal List<BackupContainer> GetBackups()
        {
            _log?.Info("Load Backups");
            var backups = _fileService.LoadBackupsFromJson();
            if (backups != null)
            {
                _log?.Info($"return {backups.Count} Backups");
            }
            else
            {
                _log?.Info("No Backups available");
            }
            // Null means no folder or file exists yet, while an empty list means the file holds no
            // containers.
            return backups;
        }

        /// <summary>
        /// Linear, case-sensitive search by exact name, where the first match wins and null means
        /// no match or no file. Each call reads and deserializes the whole file.
        /// </summary>
        internal BackupContainer GetBackup(string name)
        {
            List<BackupContainer> backups = _fileService.LoadBackupsFromJson();
            if (backups != null)
            {
                foreach (BackupContainer element in backups)
                {
                    if (element.Name.Equals(name))
                    {
                        _log?.Info("got Backup: " + element.Name);
                        return element;
                    }
                }
            }
            _log?.Info("No Backups available with the name: " + name + ".");
            return null;
        }

        /// <summary>
        /// Removes the first stored container whose Name equals this one's, so the object passed in
        /// need not be one this manager loaded.
        /// </summary>
        internal void DeleteBackup(BackupContainer backupContainer)
        {
            _fileService.DeleteJSONBackupContainer(backupContainer);
        }
    }
}
