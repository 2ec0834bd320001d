/*
 * Gathers, for one file extension, the applications the Windows registry associates with it, as
 * ApplicationEntry objects. LoadEntries runs in the constructor and again on every read of
 * UniqueApplicationEntries. It empties the main list and refills it from the per-user OpenWithList
 * and OpenWithProgids keys, the class-root lists and the perceived-type associations, then appends
 * entries given through AddAdditionalApplication. Default applications from UserChoice and the
 * class-root default value are kept in a separate standard list, which ApplicationEntries and
 * UniqueApplicationEntries merge in. Each entry carries a Visible flag set by the path lookups and
 * extension-support checks, and CleanInvisible deletes the entries whose flag is false.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;

namespace OWL
{
    /// <summary>
    /// Instances compare by Name, so a list of extensions sorts by name without regard to case.
    /// </summary>
    public class FileExtensionEntry : IComparable<FileExtensionEntry>
    {
        /// <summary>
        /// Used verbatim as a registry key name in every lookup. Setting Name does not reload
        /// anything, so the lists keep the old extension's entries until LoadEntries runs again.
        /// </summary>
        private string _name;
        /// <summary>
        /// Replaced by GetStandardApps on each LoadEntries: the UserChoice entry comes first when
        /// found, then the class-root default entry. It is never null once the constructor has run.
        /// </summary>
        private List<ApplicationEntry> _standardApplications;
        /// <summary>
        /// Returns the entry tagged StandardApplication when there is exactly one, otherwise the
        /// first standard entry, or null when none was found. GetStandardApps adds at most one
        /// UserChoice entry and puts it first, so this is the UserChoice app when present and
        /// otherwise the class-root default.
        /// </summary>
        public ApplicationEntry StandardApplication
        {
            get
            {
                if ((_standardApplications != null) && (_standardApplications.Count > 0))
                {
                    List<ApplicationEntry> aStandardApplications = _standardApplications.FindAll(p => p.Type == EntryType.StandardApplication);
                    if (aStandardApplications.Count == 1)
                    {
                        return aStandardApplications[0];
                    }
                    return _standardApplications[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Reads the registry right away, so building an instance already fills both lists.
        /// </summary>
        public FileExtensionEntry(string name)
        {
            _name = name;

            LoadEntries();
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Builds a new list on each call: the standard apps plus the main entries, which include
        /// the additional ones, sorted by ApplicationEntry's own order. It neither removes repeats
        /// nor rereads the registry.
        /// </summary>
        internal List<ApplicationEntry> ApplicationEntries
        {
            get 
            {
                List<ApplicationEntry> anEntries = new List<ApplicationEntry>();

                if ((_standardApplications != null) && (_standardApplications.Count > 0))
                {
                    anEntries.AddRange(_standardApplications);
                }
                if ((_entries != null) && (_entries.Count > 0))
                {
                    anEntries.AddRange(_entries);
                }

                anEntries.Sort();

                return anEntries;
            }
        }

        /// <summary>
        /// Emptied and refilled by each LoadEntries, so items added through AddApplication last
        /// only until the next reload.
        /// </summary>
        private List<ApplicationEntry> _entries = new List<ApplicationEntry>();
        /// <summary>
        /// Survives reloads: LoadEntries appends these to _entries every time, and a real
        /// CleanInvisible run removes deleted entries from here.
        /// </summary>
        private List<ApplicationEntry> _additionalEntries = new List<ApplicationEntry>();

        /// <summary>
        /// Rereads the registry on every access, then builds a list without repeats. Contains
        /// decides what counts as a repeat, using ApplicationEntry's equality.
        /// </summary>
        public List<ApplicationEntry> UniqueApplicationEntries
        {
            get
            {
                LoadEntries();

                List<ApplicationEntry> anEntries = new List<ApplicationEntry>();

                // The chosen standard app goes in first, so no equal entry found later is added
                // again.
                ApplicationEntry aStandardApplication = StandardApplication;
                if (aStandardApplication != null)
                {
                    anEntries.Add(aStandardApplication);
                }

                // Main entries are split by visibility. Invisible ones are deferred until every
                // visible one is in, so an invisible entry is dropped when an equal entry is
                // already listed.
                List<ApplicationEntry> aMainEntries = _entries.FindAll(p => p.Visible);
                List<ApplicationEntry> aInvisibleMainEntries = _entries.FindAll(p => !p.Visible);

                // Try to add entries previously regarded as standard apps
                if ((_standardApplications != null) && (_standardApplications.Count > 0))
                {
                    // The other standard apps: visible ones are added now, and invisible ones join
                    // the deferred invisible list.
                    foreach (ApplicationEntry aStandardEntry in _standardApplications)
                    {
                        if (!anEntries.Contains(aStandardEntry))
                        {
                            if (aStandardEntry.Visible)
                            {
                                anEntries.Add(aStandardEntry);
                            }
                            else
                            {
                                aInvisibleMainEntries.Add(aStandardEntry);
                            }
                        }
                    }
                }

                if ((_entries != null) && (_entries.Count > 0))
                {
                    foreach (ApplicationEntry aEntry in aMainEntries)
                    {
                        if (!anEntries.Contains(aEntry))
                        {
                            anEntries.Add(aEntry);
                        }
                    }
                }

                // Add additional, untouched invisible keys at the very end
                if (aInvisibleMainEntries.Count > 0)
                {
                    // The deferred invisible entries, from both the main and the standard list,
                    // come last and only if not already present.
                    foreach (ApplicationEntry aInvisibleEntry in aInvisibleMainEntries)
                    {
                        if (!anEntries.Contains(aInvisibleEntry))
                        {
                            anEntries.Add(aInvisibleEntry);
                        }
                    }
                }

                // The final Sort decides the returned order; the steps above only decide which
                // entries are kept.
                anEntries.Sort();

                return anEntries;
            }
        }

        /// <summary>
        /// Order matters here. _entries is emptied before the loaders call AddApplication, and the
        /// standard list is replaced rather than merged, so repeated calls do not pile up copies of
        /// registry entries. The additional entries are appended last, after all registry sources.
        /// </summary>
        public void LoadEntries()
        {
            if (_entries == null)
            {
                _entries = new List<ApplicationEntry>();
            }
            _entries.Clear();

            _standardApplications = GetStandardApps();

            LoadCurrentUserOpenWithList();
            LoadCurrentUserProgIds();
            LoadAllOpenWithList();
            LoadAllProgIds();
            LoadPerceivedType();

            _entries.AddRange(_additionalEntries);
        }

        /// <summary>
        /// Returns the live list and never null; a caller that changes it changes what each
        /// LoadEntries appends.
        /// </summary>
        internal List<ApplicationEntry> AdditionalEntries
        {
            get 
            {
                if (_additionalEntries == null)
                {
                    _additionalEntries = new List<ApplicationEntry>();
                }
                return _additionalEntries; 
            }
        }

        /// <summary>
        /// Counts ApplicationEntries, which is neither reloaded nor deduplicated, so the number can
        /// be larger than the count from UniqueApplicationEntries. Each call builds that merged
        /// list twice.
        /// </summary>
        public int NumberOfApps
        {
            get
            {
                int iNumber = 0;

                if (this.ApplicationEntries != null)
                {
                    iNumber = this.ApplicationEntries.Count;
                }

                return iNumber;
            }
        }

        /// <summary>
        /// Null is ignored. The entry goes only into _entries, so the next LoadEntries drops it;
        /// the additional list is the one that keeps entries across reloads.
        /// </summary>
        public void AddApplication(ApplicationEntry entry)
        {
            if (entry == null)
            {
                return;
            }

            if (_entries == null)
            {
                _entries = new List<ApplicationEntry>();
            }

            _entries.Add(entry);
        }

        /// <summary>
        /// Null is ignored. The entry reaches _entries only on the next LoadEntries, which
        /// UniqueApplicationEntries runs itself but ApplicationEntries does not.
        /// </summary>
        internal void AddAdditionalApplication(ApplicationEntry entry)
        {
            if (entry == null)
            {
                return;
            }

            if (_additionalEntries == null)
            {
                _additionalEntries = new List<ApplicationEntry>();
            }

            _additionalEntries.Add(entry);
        }

        /// <summary>
        /// A null other returns -1, which puts this instance first. Empty names sort before named
        /// ones, and names compare with the invariant culture ignoring case, so ".TXT" equals
        /// ".txt".
        /// </summary>
        public int CompareTo(FileExtensionEntry other)
        {
            if (other == null)
            {
                return -1;
            }

            if (String.IsNullOrEmpty(this.Name) && String.IsNullOrEmpty(other.Name))
            {
                return 0;
            }
            if (String.IsNullOrEmpty(this.Name))
            {
                return -1;
            }
            if (String.IsNullOrEmpty(other.Name))
            {
                return 1;
            }

            return String.Compare(this.Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public override string ToString()
        {
            // With no name this falls back to the type name.
            if (String.IsNullOrEmpty(this.Name))
            {
                return base.ToString();
            }
            return this.Name;
        }

        #region Helper

        /// <summary>
        /// Reads the per-user OpenWithList. An entry is visible only when its letter appears in
        /// MRUList, DeterminePathFromApplication resolves its path, and
        /// FileExtensionSupportedByApplication accepts it for this extension.
        /// </summary>
        private void LoadCurrentUserOpenWithList()
        {
            RegistryKey aKey = Registry.CurrentUser.OpenSubKey(String.Format(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{0}\OpenWithList", Name));
            if (aKey != null)
            {
                string[] aNames = aKey.GetValueNames();
                if (aNames.Length > 0)
                {
                    object anMRUList = aKey.GetValue("MRUList");
                    string anLetters = (anMRUList != null) ? anMRUList.ToString() : null;
                    foreach (string aName in aNames)
                    {
                        // Only one-character value names count as entries, which skips MRUList
                        // itself. For example, with values a, b and c and an MRUList of "ba",
                        // entry c starts out invisible.
                        if (aName.Length == 1)
                        {
                            bool aVisible = ((!String.IsNullOrEmpty(anLetters)) && (anLetters.Contains(aName)));

                            object aValue = aKey.GetValue(aName);
                            string aKeyType = aValue.ToString();
                            string anApp = OpenWithListLogic.DeterminePathFromApplication(aKeyType);
                            // When no application path is found, DeterminePath is tried instead
                            // and the entry is hidden either way.
                            if (String.IsNullOrEmpty(anApp))
                            {
                                aVisible = false;
                                anApp = OpenWithListLogic.DeterminePath(aKeyType);
                            }

                            // Remove entry, if the app does not support the file extension
                            if (!OpenWithListLogic.FileExtensionSupportedByApplication(aKeyType, this.Name))
                            {
                                aVisible = false;
                            }

                            // The display key becomes the app name when one is found; otherwise it
                            // stays the raw registry value.
                            if (!String.IsNullOrEmpty(anApp))
                            {
                                string appName = OpenWithListLogic.DetermineAppName(anApp);
                                if (!String.IsNullOrEmpty(appName))
                                {
                                    aKeyType = appName;
                                }
                            }

                            // aKey.ToString() gives the full key name, which together with the
                            // value letter records where the entry lives in the registry.
                            AddApplication(new ApplicationEntry(aKeyType, anApp, EntryType.CurrentUser, aKey.ToString(), aName, aVisible));
                        }
                    }
                }
                aKey.Close();
            }
        }

        /// <summary>
        /// Reads the per-user OpenWithProgids key and treats each value name as a ProgID. Empty
        /// names, such as the default value, are skipped.
        /// </summary>
        private void LoadCurrentUserProgIds()
        {
            RegistryKey aKey = Registry.CurrentUser.OpenSubKey(String.Format(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{0}\OpenWithProgIDs", Name));
            if (aKey != null)
            {
                string[] aNames = aKey.GetValueNames();
                if (aNames.Length > 0)
                {
                    foreach (var anOpenWithEntry in aNames)
                    {
                        if (!String.IsNullOrEmpty(anOpenWithEntry))
                        {
                            string key = anOpenWithEntry;

                            bool aVisible = true;
                            string anApp = OpenWithListLogic.DeterminePathFromProgId(anOpenWithEntry);
                            // An unresolved ProgID is hidden. Its path then splits to an empty
                            // string, so the key stays the ProgID itself.
                            if (String.IsNullOrEmpty(anApp))
                            {
                                aVisible = false;
                            }

                            string newPath;
                            string arguments;
                            // Only the program part of the command is stored as the path; the
                            // arguments are discarded.
                            PathHelper.GetPathAndArguments(anApp, out newPath, out arguments);

                            if (!String.IsNullOrEmpty(newPath))
                            {
                                // The display key is the app name when found, else the path's file
                                // name, else the ProgID.
                                string appName = OpenWithListLogic.DetermineAppName(newPath);
                                if (!String.IsNullOrEmpty(appName))
                                {
                                    key = appName;
                                }
                                else
                                {
                                    string nameWithoutExt = Path.GetFileName(newPath);
                                    if (!String.IsNullOrEmpty(nameWithoutExt))
                                    {
                                        key = nameWithoutExt;
                                    }
                                }
                            }

                            AddApplication(new ApplicationEntry(key, newPath, EntryType.CurrentUserId, aKey.ToString(), anOpenWithEntry, aVisible));
                        }
                    }
                }
                aKey.Close();
            }
        }

        /// <summary>
        /// Works like the per-user list but under the class root. Here each subkey name, not a
        /// value, names an application, and visibility does not depend on any MRU order.
        /// </summary>
        private void LoadAllOpenWithList()
        {
            RegistryKey aKey = Registry.ClassesRoot.OpenSubKey(String.Format(@"{0}\OpenWithList", Name));
            if (aKey != null)
            {
                string[] aSubKeys = aKey.GetSubKeyNames();
                if (aSubKeys.Length > 0)
                {
                    foreach (string aSubKey in aSubKeys)
                    {
                        bool aVisible = true;

                        string key = aSubKey;
                        string anApp = OpenWithListLogic.DeterminePathFromApplication(key);
                        if (String.IsNullOrEmpty(anApp))
                        {
                            aVisible = false;
                            anApp = OpenWithListLogic.DeterminePath(key);
                        }

                        // Remove entry, if the app does not support the file extension
                        if (!OpenWithListLogic.FileExtensionSupportedByApplication(key, this.Name))
                        {
                            aVisible = false;
                        }

                        if (!String.IsNullOrEmpty(anApp))
                        {
                            string appName = OpenWithListLogic.DetermineAppName(anApp);
                            if (!String.IsNullOrEmpty(appName))
                            {
                                key = appName;
                            }
                        }

                        // The subkey name is stored next to the key name so the entry can be
                        // located again.
                        AddApplication(new ApplicationEntry(key, anApp, EntryType.AllUserRoot, aKey.ToString(), aSubKey, aVisible));
                    }
                }
                aKey.Close();
            }
        }

        /// <summary>
        /// Class-root counterpart of LoadCurrentUserProgIds: the same path and key steps, with
        /// entries tagged AllUserRootId.
        /// </summary>
        private void LoadAllProgIds()
        {
            RegistryKey aKey = Registry.ClassesRoot.OpenSubKey(String.Format(@"{0}\OpenWithProgIDs", Name));
            if (aKey != null)
            {
                string[] aNames = aKey.GetValueNames();
                if (aNames.Length > 0)
                {
                    foreach (var anOpenWithProgId in aNames)
                    {
                        string key = anOpenWithProgId;

                        bool aVisible = true;
                        string anApp = OpenWithListLogic.DeterminePathFromProgId(anOpenWithProgId);
                        if (String.IsNullOrEmpty(anApp))
                        {
                            aVisible = false;
                        }

                        string newPath;
                        string arguments;
                        PathHelper.GetPathAndArguments(anApp, out newPath, out arguments);

                        if (!String.IsNullOrEmpty(newPath))
                        {
                            string appName = OpenWithListLogic.DetermineAppName(newPath);
                            if (!String.IsNullOrEmpty(appName))
                            {
                                key = appName;
                            }
                            else
                            {
                                string nameWithoutExt = Path.GetFileName(newPath);
                                if (!String.IsNullOrEmpty(nameWithoutExt))
                                {
                                    key = nameWithoutExt;
                                }
                            }
                        }

                        AddApplication(new ApplicationEntry(key, newPath, EntryType.AllUserRootId, aKey.ToString(), anOpenWithProgId, aVisible));
                    }
                }
                aKey.Close();
            }
        }

        /// <summary>
        /// Reads the extension's PerceivedType value and lists the applications under
        /// SystemFileAssociations\&lt;type&gt;\OpenWithList. For example, a PerceivedType of "text"
        /// leads to SystemFileAssociations\text\OpenWithList.
        /// </summary>
        private void LoadPerceivedType()
        {
            RegistryKey aKey = Registry.ClassesRoot.OpenSubKey(this.Name);
            if (aKey != null)
            {
                object aContentType = aKey.GetValue("PerceivedType");
                if ((aContentType != null)
                    && (!String.IsNullOrEmpty(aContentType.ToString())))
                {
                    string perceivedType = aContentType.ToString();

                    RegistryKey aSAKey = Registry.ClassesRoot.OpenSubKey(String.Format(@"SystemFileAssociations\{0}\OpenWithList", perceivedType));
                    if (aSAKey != null)
                    {
                        string[] aNames = aSAKey.GetSubKeyNames();
                        if (aNames.Length > 0)
                        {
                            foreach (string aOpenWithProgId in aNames)
                            {
                                // Each subkey names an application. Its path is looked up only
                                // when an Applications\<name> key exists; otherwise the entry is
                                // added visible, with an empty path and the subkey name as its
                                // key.
                                string key = aOpenWithProgId;

                                bool aVisible = true;

                                string anApp = "";
                                RegistryKey aCKey = Registry.ClassesRoot.OpenSubKey(String.Format(@"Applications\{0}", aOpenWithProgId));
                                if (aCKey != null)
                                {
                                    anApp = OpenWithListLogic.DeterminePathFromApplication(aOpenWithProgId);
                                    // With no path found, the entry is hidden and DeterminePath is
                                    // used as a fallback.
                                    if (String.IsNullOrEmpty(anApp))
                                    {
                                        aVisible = false;
                                        anApp = OpenWithListLogic.DeterminePath(aOpenWithProgId);
                                    }
                                    else
                                    {
                                        // Make visible entry ONLY when the app supports the file extension
                                        string newPath;
                                        string arguments;
                                        // With a path found, only the program part is kept. The
                                        // entry is hidden when a SupportedTypes key exists and
                                        // lacks this extension as a value name, which
                                        // List.Contains checks with case. Without a SupportedTypes
                                        // key the entry stays visible.
                                        PathHelper.GetPathAndArguments(anApp, out newPath, out arguments);
                                        anApp = newPath;

                                        RegistryKey supportedTypesKey = aCKey.OpenSubKey("SupportedTypes");
                                        if (supportedTypesKey != null)
                                        {
                                            List<string> kNames = new List<string>(supportedTypesKey.GetValueNames());
                                            if (!kNames.Contains(this.Name))
                                            {
                                                aVisible = false;
                                            }

                                            supportedTypesKey.Close();
                                        }
                                    }

                                    if (!String.IsNullOrEmpty(anApp))
                                    {
                                        string appName = OpenWithListLogic.DetermineAppName(anApp);
                                        if (!String.IsNullOrEmpty(appName))
                                        {
                                            key = appName;
                                        }
                                    }

                                    aCKey.Close();
                                }

                                // Every entry from this source records the extension key and the
                                // value name PerceivedType, not the OpenWithList subkey it came
                                // from.
                                AddApplication(new ApplicationEntry(key, anApp, EntryType.PerceivedType, aKey.ToString(), "PerceivedType", aVisible));
                            }
                        }
                        else
                        {
                            // When the list has no subkeys, a single invisible placeholder is
                            // added, named after the perceived type and with an empty path.
                            AddApplication(new ApplicationEntry(aContentType.ToString(), "", EntryType.PerceivedType, aKey.ToString(), "PerceivedType", false));
                        }
                        aSAKey.Close();
                    }
                    else
                    {
                        // The same placeholder is added when no OpenWithList key exists for the
                        // perceived type.
                        AddApplication(new ApplicationEntry(aContentType.ToString(), "", EntryType.PerceivedType, aKey.ToString(), "PerceivedType", false));
                    }
                }
                aKey.Close();
            }
        }

        /// <summary>
        /// Returns at most two entries: the per-user UserChoice Progid first, then the entry from
        /// the default value of the extension's class-root key.
        /// </summary>
        private List<ApplicationEntry> GetStandardApps()
        {
            List<ApplicationEntry> anEntries = new List<ApplicationEntry>();

            RegistryKey aKey = Registry.CurrentUser.OpenSubKey(String.Format(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{0}\UserChoice", Name));
            if (aKey != null)
            {
                object aApplication = aKey.GetValue("Progid");
                if (aApplication != null)
                {
                    string aStrApplication = aApplication.ToString();
                    if (!String.IsNullOrEmpty(aStrApplication))
                    {
                        string anApp = null;
                        // A UserChoice of the form Applications\<exe> is resolved as an
                        // application after dropping the 13-character prefix, so
                        // Applications\foo.exe becomes foo.exe. Any other value is treated as a
                        // ProgID.
                        if (aStrApplication.StartsWith(@"Applications\", StringComparison.InvariantCultureIgnoreCase))
                        {
                            anApp = OpenWithListLogic.DeterminePathFromApplication(aStrApplication.Substring(13));
                        }
                        else
                        {
                            anApp = OpenWithListLogic.DeterminePathFromProgId(aStrApplication);
                        }

                        // The command may quote the executable and carry arguments; only the
                        // executable is kept as the path.
                        string newPath;
                        string arguments;
                        PathHelper.GetPathAndArguments(anApp, out newPath, out arguments);
                        anApp = newPath;

                        if (!String.IsNullOrEmpty(anApp))
                        {
                            // The key starts as the file name without extension, such as app for
                            // C:\App\app.exe, and is replaced by the app name when one is found.
                            string key = Path.GetFileNameWithoutExtension(anApp);
                            string appName = OpenWithListLogic.DetermineAppName(anApp);
                            if (!String.IsNullOrEmpty(appName))
                            {
                                key = appName;
                            }

                            // Always visible and tagged StandardApplication, which is the tag the
                            // StandardApplication property looks for.
                            ApplicationEntry aEntry = new ApplicationEntry(key, anApp, EntryType.StandardApplication, aKey.ToString(), "Progid", true);
                            anEntries.Add(aEntry);
                        }
                    }
                }
                aKey.Close();
            }

            #region GET STANDARD APP
            //https://docs.microsoft.com/en-us/windows/desktop/shell/fa-sec-defs
            RegistryKey aKey2 = Registry.ClassesRoot.OpenSubKey(this.Name);
            if (aKey2 != null)
            {
                // The extension key's default value is read as a ProgID and resolved the same way.
                object anApplication2 = aKey2.GetValue("");
                if (anApplication2 != null && !string.IsNullOrEmpty(anApplication2.ToString()))
                {
                    string anApp2 = OpenWithListLogic.DeterminePathFromProgId(anApplication2.ToString());
                    string newPath;
                    string arguments;
                    PathHelper.GetPathAndArguments(anApp2, out newPath, out arguments);
                    anApp2 = newPath;
                    if (!String.IsNullOrEmpty(anApp2))
                    {
                        string key = Path.GetFileNameWithoutExtension(anApp2);
                        string appName = OpenWithListLogic.DetermineAppName(anApp2);
                        if (!String.IsNullOrEmpty(appName))
                        {
                            key = appName;
                        }

                        // Visible only when no UserChoice entry was found, so at most one standard
                        // entry is visible.
                        ApplicationEntry aEntry2 = new ApplicationEntry(key, anApp2, EntryType.StandardApplicationRoot, aKey2.ToString(), "", anEntries.Count == 0);
                        anEntries.Add(aEntry2);
                    }
                }
                aKey2.Close();
            }

            #endregion GET STANDARD APP

            return anEntries;
        }

        #endregion

        /// <summary>
        /// Calls Delete on each invisible entry in _entries, passing the simulation flag through.
        /// Standard entries are not scanned.
        /// </summary>
        public void CleanInvisible(bool simulation)
        {
            // Search for invisible entries first
            List<ApplicationEntry> anInvisibleEntries = new List<ApplicationEntry>();
            if ((_entries != null) && (_entries.Count > 0))
            {
                List<ApplicationEntry> aInvisibleEntries = _entries.FindAll(p => !p.Visible);
                anInvisibleEntries.AddRange(aInvisibleEntries);
            }

            // Process found invisible entries
            if (anInvisibleEntries.Count > 0)
            {
                foreach (ApplicationEntry anEntry in anInvisibleEntries)
                {
                    anEntry.Delete(simulation);
                }

                // No simulation, additionally drop the removed entries from the additional entries
                if (!simulation)
                {
                    foreach (ApplicationEntry anEntry in anInvisibleEntries)
                    {
                        // Remove from additional entries as well
                        if ((_additionalEntries != null) && (_additionalEntries.Contains(anEntry)))
                        {
                            _additionalEntries.Remove(anEntry);
                        }
                    }
                }
            }
        }
    }
}
