/*
 * Reads and writes the list of backup containers kept in backup.json under the application's local
 * app-data folder. Every operation loads or rewrites the whole file, and each runs inside one
 * static lock so that calls in the same process don't interleave a read and a write. The lock is
 * reentrant, which lets the add, update and delete methods call LoadBackupsFromJson while already
 * holding it. Containers are matched by Name only.
 */
using JalbeTro.Model;
using AbCommons.Helper;
using AbCommons.Models;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JalbeTro.Service
{
    internal class FileService
    {
        private const string _filename = "backup.json";
        /// <summary>
        /// Static, so every FileService in the process shares it. It is an in-process monitor and
        /// does not coordinate with other processes.
        /// </summary>
        private static readonly object _fileLock = new object();
        private readonly string _folderPath;
        private readonly string _containerName;
        private readonly IAbLog _log;

        public FileService(AppInformation appInfo, ILanguage language, IAbLog log)
        {
            _log = log;
            // Computed once at construction from the translated label and the short date, and used
            // as the name of every container this instance creates.
            _containerName = language.GetTranslation("JalbeTro.Backup") + " " + DateTime.Now.ToShortDateString();
            _folderPath = ApplicationPathHelper.GetApplicationLocalAppDataPath(appInfo);
        }

        /// <summary>
        /// Create a new backup container and serialize it to {folderPath}/backup.json file.
        /// All existing container will be overwritten!
        /// </summary>
        public void CreateJSONBackupContainer(List<BackupEntry> entries)
        {
            lock (_fileLock)
            {
                BackupContainer container = new BackupContainer()
                {
                    Name = _containerName,
                    Date = DateTime.Now,
                    Description = "Placeholder for the types of Changes - e.g. Services, Autoruns, Performance",
                    Entries = entries
                };

                var backupElements = new List<BackupContainer>();
                backupElements.Add(container);

                // entries must be non-null here, since its Count is read before the file is
                // written.
                _log?.Info($"Created JSON Backup Container: {_containerName} from {container.Date} with {entries.Count} Entries");

                SerializationHelper.JsonSerializeToFile(backupElements, Path.Combine(_folderPath, _filename));
            }
        }

        /// <summary>
        /// Add a new backup container and serialize it to {folderPath}/backup.json file.
        /// </summary>
        public void AddJSONBackupContainer(List<BackupEntry> entries)
        {
            // Needs backup.json to exist already. LoadBackupsFromJson returns null otherwise, and
            // the Add on that list would throw a NullReferenceException.
            lock (_fileLock)
            {
                // Nothing checks for an existing container with the same name, so a second call on
                // the same day appends a duplicate. BackupManager calls this only after finding no
                // container for today.
                BackupContainer container = new BackupContainer()
                {
                    Name = _containerName,
                    Date = DateTime.Now,
                    Description = "Placeholder for the types of Changes - e.g. Services, Autoruns, Performance",
                    Entries = entries
                };

                //Load the existing container list
                var backupElements = LoadBackupsFromJson();
                //Add the new container to the list.
                backupElements.Add(container);

                SerializationHelper.JsonSerializeToFile(backupElements, Path.Combine(_folderPath, _filename));
            }
        }

        /// <summary>
        /// Serialize given container
        /// </summary>
        /// <param name="container">Container replacing the stored container with the same name</param>
        public void UpdateJSONBackupContainer(BackupContainer container)
        {
            lock (_fileLock)
            {
                var backupElements = LoadBackupsFromJson();

                // A missing file or a name with no match writes nothing and only logs an error.
                if (backupElements != null)
                {
                    for (int i = 0; i < backupElements.Count; i++)
                    {
                        // Only the first container with a matching name is replaced, and the file
                        // is rewritten at once.
                        if (backupElements[i].Name.Equals(container.Name))
                        {
                            backupElements[i] = container;
                            SerializationHelper.JsonSerializeToFile(backupElements, Path.Combine(_folderPath, _filename));
                            return;
                        }
                    }
                }

                _log?.Error("Couldn't update backup container - there is no existing container");
            }
        }

        /// <summary>
        /// Returns the deserialized list as stored, or null after logging which part is missing
        /// when the folder or the file does not exist.
        /// </summary>
        public List<BackupContainer> LoadBackupsFromJson()
        {
            lock (_fileLock)
            {
                if (Directory.Exists(_folderPath))
                {
                    string path = Path.Combine(_folderPath, _filename);
                    if (File.Exists(path))
                    {
                        return SerializationHelper.JsonDeserializeFromFile<List<BackupContainer>>(path);
                    }
                    _log?.Error("Load Backups from json failed - File (" + path + ") does not exist");
                }
                else
                {
                    _log?.Error("Load Backups from json failed - Directory (" + _folderPath + ") does not exist");
                }
                return null;
            }
        }

        public void DeleteJSONBackupContainer(BackupContainer container)
        {
            lock (_fileLock)
            {
                // Follows the same lookup as UpdateJSONBackupContainer: the first container with
                // an equal Name is removed and the file rewritten. With no match or no file, the
                // file is left as it was.
                var backupElements = LoadBackupsFromJson();

                if (backupElements != null)
                {
                    for (int i = 0; i < backupElements.Count; i++)
                    {
                        if (backupElements[i].Name.Equals(container.Name))
                        {
                            backupElements.RemoveAt(i);
                            SerializationHelper.JsonSerializeToFile(backupElements, Path.Combine(_folderPath, _filename));
                            return;
                        }
                    }
                }

                _log?.Error("Couldn't delete backup container - there is no existing container");
            }
        }
    }
}
