/*
 * Reads the registry for file extensions and the applications registered for them, exposes the
 * result in Entries and raises Finished. It can later remove invisible entries and raise
 * FinishedCleaning. During Start, the worker thread collects extension names from three registry
 * roots. In parallel, a thread-pool item reads Capabilities\FileAssociations under HKLM SOFTWARE
 * and SOFTWARE\Wow6432Node. The two results are then joined by lower-cased extension. Clean runs
 * on a second worker over whatever Entries holds when that worker runs, and Stop only requests
 * cancellation of both workers.
 */
using AbLog.Commons.Interfaces;
using OWL.Helper;
using OWL.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;

namespace OWL
{
    public class OpenWithListLogic
    {
        #region fields
        /// <summary>
        /// Replaced with a new instance each time Start is called while no read is running, so
        /// Start can re-read the registry after an earlier run finishes.
        /// </summary>
        private BackgroundWorker _backgroundWorker;
        /// <summary>
        /// Created once on the first Clean and reused for every later Clean.
        /// </summary>
        private BackgroundWorker _cleaningBackkgroundWorker;
        private readonly IAbLog _log;
        #endregion fields

        #region properties
        public IEnumerable<FileExtensionEntry> Entries { get; private set; }
        #endregion properties

        /// <summary>
        /// Fires when all OpenWithList entries have been read.
        /// </summary>
        public EventHandler Finished;
        /// <summary>
        /// Fires when cleaning of all entries has finished.
        /// </summary>
        public EventHandler FinishedCleaning;

        #region constructors
        public OpenWithListLogic(IAbLog log)
        {
            _log = log;
        }
        #endregion constructors

        /// <summary>
        /// Returns silently while a read is in progress; the running read's Finished will still be
        /// raised.
        /// </summary>
        public void Start()
        {
            if (_backgroundWorker?.IsBusy == true)
                // we already have started
                return;

            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.DoWork += BackgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            _backgroundWorker.RunWorkerAsync();
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Lets the worker thread wait for the thread-pool item before merging its dictionary.
            var dataRetrievalFinished = new AutoResetEvent(false);
            IDictionary<string, ICollection<ApplicationEntry>> additionalApplications = new Dictionary<string, ICollection<ApplicationEntry>>();
            // The lambda reads the _backgroundWorker field when it runs, so its cancellation
            // checks follow the worker that is current at that moment.
            ThreadPool.QueueUserWorkItem((k) =>
            {
                // Replaces the captured local. The merge reads it only after WaitOne, which orders
                // the write before the read.
                additionalApplications = this.GetCapabilitiesFileAssociationsEntries(_backgroundWorker);
                dataRetrievalFinished.Set();
            });

            _log?.Info("Gathering file extension entries...");
            this.Entries = this.GetFileExtensionEntries();

            // Extension collection and capability reading overlap; nothing is merged until both
            // have finished.
            dataRetrievalFinished.WaitOne();

            // Checked only after both reads, so Entries is already assigned even when the run is
            // cancelled. Capability reading may have stopped early and left a partial dictionary.
            if (_backgroundWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // Both sides must be non-empty. Otherwise Entries is kept as collected and only the
            // log line is written.
            if (this.Entries?.Any() == true
                && additionalApplications?.Any() == true)
            {
                _log?.Info("Completing AdditionalApplications for file extension entries...");
                // Entries is a deferred Distinct over a list, so each enumeration re-applies
                // Distinct to the same list and yields the same FileExtensionEntry objects that
                // are changed here.
                foreach (FileExtensionEntry entry in this.Entries)
                {
                    // Capability keys are stored lower-cased, so the entry name is lower-cased
                    // for the lookup.
                    if (additionalApplications.ContainsKey(entry.Name.ToLower()))
                    {
                        // Adds native and then 32-bit entries, in the order
                        // GetCapabilitiesFileAssociationsEntries filled the list.
                        foreach (ApplicationEntry additionalApp in additionalApplications[entry.Name.ToLower()])
                        {
                            entry.AddAdditionalApplication(additionalApp);
                        }
                    }
                }
            }
            else
                _log?.Info("Nothing to do: No file extension entries found.");
        }

        /// <summary>
        /// Raised after completion, cancellation or failure alike, since e is not inspected.
        /// Handlers must check Entries themselves.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Finished?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Keeps subkey names that start with "." and are longer than one character, compared
        /// case-insensitively against four excluded extensions. For example ".TXT" is kept, while
        /// "." and ".EXE" are skipped.
        /// </summary>
        private void AddExtensionsFromSubKeys(Microsoft.Win32.RegistryKey parentKey, ICollection<FileExtensionEntry> fileExtensionEntries)
        {
            if (RegistryKeyHelper.SafeGetSubKeyNames(parentKey, out var subKeyNames))
            {
                foreach (string subKeyName in
                    subKeyNames.Where(k => k.Length > 1 && k.StartsWith(".")))
                {
                    if (!subKeyName.Equals(".exe", StringComparison.OrdinalIgnoreCase)
                        && !subKeyName.Equals(".bat", StringComparison.OrdinalIgnoreCase)
                        && !subKeyName.Equals(".com", StringComparison.OrdinalIgnoreCase)
                        && !subKeyName.Equals(".sfcache", StringComparison.OrdinalIgnoreCase))
                        fileExtensionEntries.Add(new FileExtensionEntry(subKeyName, _log));
                }
            }
        }

        /// <summary>
        /// One extension often appears under several of the three roots. The list is sorted with
        /// FileExtensionEntry's default comparer, and duplicates are dropped by Distinct using
        /// FileExtensionEntry's default equality.
        /// </summary>
        private IEnumerable<FileExtensionEntry> GetFileExtensionEntries()
        {
            List<FileExtensionEntry> fileExtensionEntries = new List<FileExtensionEntry>();

            this.AddExtensionsFromSubKeys(Microsoft.Win32.Registry.ClassesRoot, fileExtensionEntries);

            // Null when the key does not exist; using tolerates a null key.
            using (Microsoft.Win32.RegistryKey userChoiceRoot = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts"))
            {
                this.AddExtensionsFromSubKeys(userChoiceRoot, fileExtensionEntries);
            }

            using (Microsoft.Win32.RegistryKey fileAssocRoot = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("SystemFileAssociations"))
            {
                this.AddExtensionsFromSubKeys(fileAssocRoot, fileExtensionEntries);
            }

            fileExtensionEntries.Sort();
            return fileExtensionEntries.Distinct();
        }

        /// <summary>
        /// Native reading runs before Wow6432Node reading into the same dictionary, so for each
        /// extension the ApplicationFileAssociation entries precede the
        /// ApplicationFileAssociation32 ones.
        /// </summary>
        private IDictionary<string, ICollection<ApplicationEntry>> GetCapabilitiesFileAssociationsEntries(BackgroundWorker backWorker)
        {
            Dictionary<string, ICollection<ApplicationEntry>> entries = new Dictionary<string, ICollection<ApplicationEntry>>();

            this.ReadCapabilities(backWorker, "SOFTWARE", entries, EntryType.ApplicationFileAssociation);
            this.ReadCapabilities(backWorker, @"SOFTWARE\Wow6432Node", entries, EntryType.ApplicationFileAssociation32);

            return entries;
        }

        /// <summary>
        /// Opens HKLM\rootPath read-only and searches each direct subkey except Classes and
        /// Wow6432Node. Wow6432Node is read by its own call with the 32-bit entry type.
        /// </summary>
        private void ReadCapabilities(BackgroundWorker backWorker, string rootPath, IDictionary<string, ICollection<ApplicationEntry>> entries, EntryType entryType)
        {
            if (string.IsNullOrEmpty(rootPath))
                return;

            using (Microsoft.Win32.RegistryKey localMachineKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(rootPath))
            {
                if (RegistryKeyHelper.SafeGetSubKeyNames(localMachineKey, out var subKeyNames))
                {
                    foreach (string subKeyName in subKeyNames)
                    {
                        // Returning on cancellation leaves entries with whatever was read so far.
                        if (backWorker?.CancellationPending == true)
                            return;

                        if (!subKeyName.Equals("Classes", StringComparison.OrdinalIgnoreCase)
                            && !subKeyName.Equals("Wow6432Node", StringComparison.OrdinalIgnoreCase))
                        {
                            // A key the process may not read throws here; it is skipped like the
                            // protected keys below, so the capability reading still finishes.
                            try
                            {
                                using (Microsoft.Win32.RegistryKey subKey = localMachineKey.OpenSubKey(subKeyName))
                                {
                                    this.ReadCapabilitiesRecursive(backWorker, subKey, entries, entryType);
                                }
                            }
                            catch (Exception ex)
                            {
                                _log?.Debug($"Inconsequential(?) error accessing {localMachineKey.Name}\\{subKeyName}.", ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Descends depth-first until a key with a readable Capabilities\FileAssociations subkey is
        /// found. It reads that key's values and does not go deeper below it. For example, under
        /// A\B\Capabilities\FileAssociations, A\B is the last key visited on that branch.
        /// </summary>
        private void ReadCapabilitiesRecursive(BackgroundWorker backWorker, Microsoft.Win32.RegistryKey rkey, IDictionary<string, ICollection<ApplicationEntry>> entries, EntryType entryType)
        {
            if (rkey == null)
                return;

            using (Microsoft.Win32.RegistryKey capabilitiesFileAssociationsRoot = rkey.OpenSubKey(@"Capabilities\FileAssociations"))
            {
                if (RegistryKeyHelper.SafeGetValueNames(capabilitiesFileAssociationsRoot, out var valueNames))
                {
                    foreach (string valueName in valueNames)
                    {
                        // Only extension-named values with string data are used; that data is
                        // treated as a ProgId.
                        if (valueName.StartsWith(".")
                            && valueName.Length > 1
                            && RegistryKeyHelper.SafeGetValueAsString(capabilitiesFileAssociationsRoot, valueName, out var progId))
                        {
                            string name = string.Empty;
                            bool visible = true;
                            // A ProgId without a resolvable command gives an invisible entry with
                            // an empty name, unless a name is found below.
                            if (!DeterminePathFromProgId(progId, out var path))
                            {
                                visible = false; // entries we can not determine a path are deemed to be invisible
                            }
                            else
                            {
                                name = Path.GetFileName(path);
                            }

                            // Name precedence: the MuiCache display name for the command path,
                            // else the command path's file name, else the file name of the raw
                            // path from above, else empty.
                            if (PathHelper.GetPathAndArguments(path, out string commandPath, out _, false))
                            {
                                if (DetermineAppName(commandPath, out var appName))
                                {
                                    name = appName;
                                }
                                else
                                {
                                    string fileName = Path.GetFileName(commandPath);
                                    if (!string.IsNullOrEmpty(fileName))
                                    {
                                        name = fileName;
                                    }
                                }
                            }

                            // Only the dictionary key is lower-cased. RegistryValue keeps the
                            // original casing so Delete addresses the stored value name.
                            string transformedValueName = valueName.ToLower();
                            if (entries.ContainsKey(transformedValueName))
                            {
                                // RegistryKey.ToString gives the full name starting with the hive,
                                // such as HKEY_LOCAL_MACHINE\SOFTWARE\..., which is the form
                                // GetRegistryKeyFromString parses.
                                entries[transformedValueName].Add(new ApplicationEntry(name, commandPath, entryType, capabilitiesFileAssociationsRoot.ToString(), valueName, visible, _log));
                            }
                            else
                            {
                                entries.Add(transformedValueName, new List<ApplicationEntry>() { new ApplicationEntry(name, commandPath, entryType, capabilitiesFileAssociationsRoot.ToString(), valueName, visible, _log) });
                            }
                        }
                    }
                }
                else
                {
                    // collect subkeys and go deeper
                    if (RegistryKeyHelper.SafeGetSubKeyNames(rkey, out var subkeyNames))
                    {
                        foreach (var subkeyName in subkeyNames)
                        {
                            if (backWorker?.CancellationPending == true)
                                return;

                            // some keys are protected for all users and in case we have no permission to access we're running into an exception here
                            // like "HKEY_CLASSES_ROOT\Applications\XboxGamingOverlay"
                            try
                            {
                                using (Microsoft.Win32.RegistryKey subKey = rkey.OpenSubKey(subkeyName))
                                {
                                    this.ReadCapabilitiesRecursive(backWorker, subKey, entries, entryType);
                                }
                            }
                            catch (Exception ex)
                            {
                                _log?.Debug($"Inconsequential(?) error accessing {rkey.Name}\\{subkeyName}.", ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries to determina a path for the application related to the provided progId
        /// </summary>
        /// <param name="progId">The progId to get path for.</param>
        /// <param name="path">The path of the application if it can be determined.</param>
        /// <returns></returns>
        internal static bool DeterminePathFromProgId(string progId, out string path)
        {
            // The first lookup that succeeds wins. The order is HKCR ProgId\shell\open, then a
            // relative resolution of the command text that first lookup returned, then any verb
            // under HKCR ProgId\shell, then the same two key lookups under HKCU Software\Classes.
            // It returns true only when a non-empty path was found.
            path = string.Empty;
            if (string.IsNullOrEmpty(progId))
                return false;

            if (ShellCommandPathHelper.CheckKeyForValidCommandPath(Microsoft.Win32.Registry.ClassesRoot, $@"{progId}\shell\open", out var commandPath))
            {
                path = commandPath;
            }
            else if (ShellCommandPathHelper.CheckForValidRelativeCommandPath(commandPath, out var resolvedPath))
            {
                path = resolvedPath;
            }
            else if (ShellCommandPathHelper.CheckSubKeysForValidCommandPath(Microsoft.Win32.Registry.ClassesRoot, $@"{progId}\shell", out commandPath))
            {
                path = commandPath;
            }
            else if (ShellCommandPathHelper.CheckKeyForValidCommandPath(Microsoft.Win32.Registry.CurrentUser, $@"Software\Classes\{progId}\shell\open", out commandPath))
            {
                path = commandPath;
            }
            else if (ShellCommandPathHelper.CheckSubKeysForValidCommandPath(Microsoft.Win32.Registry.CurrentUser, $@"Software\Classes\{progId}\shell", out commandPath))
            {
                path = commandPath;
            }

            return !string.IsNullOrEmpty(path);
        }

        internal static bool DetermineAppName(string path, out string appName)
        {
            // Looks up a value named by the full command path in the MuiCache key, first under
            // HKCR and then under HKCU Software\Classes. Missing keys or values leave appName
            // empty and the method returns false.
            appName = string.Empty;
            if (string.IsNullOrEmpty(path))
                return false;

            using (Microsoft.Win32.RegistryKey root = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Local Settings\Software\Microsoft\Windows\Shell\MuiCache"))
            {
                appName = root?.GetValue(path)?.ToString() ?? appName;
            }

            if (string.IsNullOrEmpty(appName))
            {
                using (Microsoft.Win32.RegistryKey root = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Classes\Local Settings\Software\Microsoft\Windows\Shell\MuiCache"))
                {
                    appName = root?.GetValue(path)?.ToString() ?? appName;
                }
            }

            return !string.IsNullOrEmpty(appName);
        }

        /// <summary>
        /// Removes all entries that are identified as invisible.
        /// </summary>
        public void Clean()
        {
            // The worker is built only once so repeated calls do not attach handlers again. A call
            // while it is busy is ignored.
            if (this._cleaningBackkgroundWorker == null)
            {
                this._cleaningBackkgroundWorker = new BackgroundWorker();
                this._cleaningBackkgroundWorker.WorkerSupportsCancellation = true;
                this._cleaningBackkgroundWorker.DoWork += CleaningBackkgroundWorker_DoWork;
                this._cleaningBackkgroundWorker.RunWorkerCompleted += CleaningBackkgroundWorker_RunWorkerCompleted;
            }
            if (this._cleaningBackkgroundWorker.IsBusy == false)
                this._cleaningBackkgroundWorker.RunWorkerAsync();
        }

        private void CleaningBackkgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Does nothing when Start has not yet assigned Entries or found none; FinishedCleaning
            // is still raised.
            if (this.Entries?.Any() == true)
            {
                // One pass removes the invisible entries. Cancellation is checked between entries,
                // not within one.
                foreach (var entry in this.Entries)
                {
                    // Checked between entries only, so an entry whose cleaning has begun is always
                    // finished.
                    if (this._cleaningBackkgroundWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // Runs for real rather than as a simulation, so registry data is changed here.
                    entry.CleanInvisible(simulation: false);
                }
            }
        }

        private void CleaningBackkgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Raised after completion, cancellation or failure alike.
            FinishedCleaning?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Requests cancellation and returns at once. The read worker stops at its next
        /// CancellationPending check and still raises Finished. The cleaning worker stops before
        /// its next entry and still raises FinishedCleaning.
        /// </summary>
        public void Stop()
        {
            if (_backgroundWorker?.IsBusy == true)
            {
                _backgroundWorker.CancelAsync();
            }
            if (_cleaningBackkgroundWorker?.IsBusy == true)
            {
                _cleaningBackkgroundWorker.CancelAsync();
            }
        }
    }
}
