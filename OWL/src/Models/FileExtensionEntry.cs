/*
 * Collects the applications that Windows associates with one file extension by reading several
 * registry locations, and can delete those marked hidden. LoadEntries rebuilds two lists: the
 * default programs (user choice and class root) and the open-with entries. Open-with entries come
 * from the per-user and machine-wide open-with and ProgID lists and the perceived-type list,
 * followed by any added through AddAdditionalApplication. An entry is hidden when its program
 * cannot be resolved or does not declare the extension. Instances compare and hash by extension
 * name, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AbLog.Commons.Interfaces;
using Microsoft.Win32;
using OWL.Helper;

namespace OWL.Models;

/// <summary>
/// Ordering and equality use Name alone, so instances for ".TXT" and ".txt" are equal whatever
/// entries they hold.
/// </summary>
public class FileExtensionEntry : IComparable<FileExtensionEntry>, IEquatable<FileExtensionEntry>
{
    /// <summary>
    /// Open-with entries; rebuilt by every LoadEntries, so entries added through AddApplication
    /// last only until the next reload.
    /// </summary>
    private readonly List<ApplicationEntry> _entries = [];
    /// <summary>
    /// Entries that outlive reloads: LoadEntries appends them to _entries each time, and
    /// CleanInvisible drops the ones it deleted.
    /// </summary>
    private readonly List<ApplicationEntry> _additionalEntries = [];
    /// <summary>
    /// Filled only from GetStandardApps: at most two entries, the user choice first, then the
    /// class-root program.
    /// </summary>
    private readonly List<ApplicationEntry> _standardApplications = [];
    private readonly IAbLog _log;

    public string Name { get; }
    /// <summary>
    /// Prefers the user-choice entry and otherwise falls back to the first element, the class-root
    /// entry. SingleOrDefault cannot throw here, because GetStandardApps adds at most one
    /// StandardApplication entry.
    /// </summary>
    public ApplicationEntry StandardApplication =>
        _standardApplications?.Any() == true ? _standardApplications.SingleOrDefault(p => p.Type == EntryType.StandardApplication) ?? _standardApplications[0] : null;

    /// <summary>
    /// A sorted snapshot of default and open-with entries that neither reloads the registry nor
    /// removes duplicates.
    /// </summary>
    internal List<ApplicationEntry> ApplicationEntries
    {
        get
        {
            List<ApplicationEntry> entries = [];

            if (_standardApplications?.Any() == true)
            {
                entries.AddRange(_standardApplications);
            }
            if (_entries?.Any() == true)
            {
                entries.AddRange(_entries);
            }

            entries.Sort();
            return entries;
        }
    }
    public List<ApplicationEntry> UniqueApplicationEntries
    {
        get
        {
            // Each read re-queries every registry source.
            LoadEntries();
            List<ApplicationEntry> entries = [];
            ApplicationEntry stdApp = StandardApplication;
            if (stdApp != null)
            {
                entries.Add(stdApp);
            }
            // Duplicates are judged by ApplicationEntry equality through Contains. Candidates are
            // taken in priority order: the default app, visible defaults, visible open-with
            // entries, then hidden ones. So when a visible and a hidden entry are equal, the
            // visible instance is the one kept; the final Sort then sets the order.
            List<ApplicationEntry> visible = _entries.FindAll(p => p.Visible);
            List<ApplicationEntry> invisible = _entries.FindAll(p => !p.Visible);

            if (_standardApplications != null)
            {
                foreach (ApplicationEntry entry in _standardApplications)
                {
                    if (!entries.Contains(entry))
                    {
                        if (entry.Visible)
                        {
                            entries.Add(entry);
                        }
                        else
                        {
                            // A hidden default app is queued behind the visible open-with entries,
                            // so an equal visible entry wins.
                            invisible.Add(entry);
                        }
                    }
                }
            }
            foreach (ApplicationEntry entry in visible)
            {
                if (!entries.Contains(entry))
                {
                    entries.Add(entry);
                }
            }
            foreach (ApplicationEntry entry in invisible)
            {
                if (!entries.Contains(entry))
                {
                    entries.Add(entry);
                }
            }

            entries.Sort();
            return entries;
        }
    }
    /// <summary>
    /// Counts ApplicationEntries, so the same app found in several sources counts once per source,
    /// and no reload happens.
    /// </summary>
    public int NumberOfApps => ApplicationEntries?.Count ?? 0;

    public FileExtensionEntry(string name, IAbLog log)
    {
        Name = name;
        _log = log;
        // The registry is read immediately, with Name used both under FileExts and as a key
        // directly under the classes root.
        LoadEntries();
    }
    public void LoadEntries()
    {
        // Clearing first lets repeated calls start fresh; _additionalEntries is not cleared,
        // because it is re-appended at the end.
        _entries.Clear();
        _standardApplications.Clear();

        // Standard Application
        _standardApplications.AddRange(GetStandardApps());

        // Open With
        LoadCurrentUserOpenWithList();
        LoadCurrentUserProgIds();
        LoadAllOpenWithList();
        LoadAllProgIds();

        // PerceivedType
        LoadPerceivedType();

        // Appended last, so these entries reappear after every reload.
        _entries.AddRange(_additionalEntries);
    }
    public void AddApplication(ApplicationEntry entry)
    {
        // Null is ignored.
        if (entry != null)
        {
            _entries.Add(entry);
        }
    }
    internal void AddAdditionalApplication(ApplicationEntry entry)
    {
        if (entry != null)
        {
            _additionalEntries.Add(entry);
        }
    }
    public int CompareTo(FileExtensionEntry other)
    {
        // A null other sorts after this instance, and empty names sort before non-empty ones.
        if (other == null)
        {
            return -1;
        }
        if (string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(other.Name))
        {
            return 0;
        }
        if (string.IsNullOrEmpty(Name))
        {
            return -1;
        }
        if (string.IsNullOrEmpty(other.Name))
        {
            return 1;
        }
        // Culture-invariant, case-insensitive comparison.
        return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
    }
    /// <summary>
    /// Hashes the name ignoring case, as Equals compares it; a null name hashes like an empty one.
    /// </summary>
    public override int GetHashCode()
    {
        return StringComparer.InvariantCultureIgnoreCase.GetHashCode(Name ?? string.Empty);
    }
    public bool Equals(FileExtensionEntry other)
    {
        // Because CompareTo returns -1 for null, an instance never equals null.
        return CompareTo(other) == 0;
    }
    public override bool Equals(object obj)
    {
        FileExtensionEntry other = obj as FileExtensionEntry;
        if (other == null)
        {
            return false;
        }
        return Equals(other);
    }
    public override string ToString()
    {
        if (string.IsNullOrEmpty(Name))
        {
            return base.ToString();
        }
        // The count covers open-with entries only, not the default programs.
        return $"{Name} [{_entries?.Count ?? 0}]";
    }

    #region Load Registry
    /// <summary>
    /// Reads the per-user OpenWithList. Its single-letter value names hold executable names, and
    /// its MRUList value lists the letters in use.
    /// </summary>
    private void LoadCurrentUserOpenWithList()
    {
        using RegistryKey classKey = Registry.CurrentUser.OpenSubKey($@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{Name}\OpenWithList");
        if (!classKey.SafeGetValueNames(out string[] valueNames))
        {
            return;
        }
        foreach (string valueName in valueNames)
        {
            // Skips MRUList and every other value name that is not a single letter.
            if (valueName.Length != 1)
            {
                continue;
            }
            // A letter missing from MRUList, or the absence of MRUList, makes the entry hidden.
            bool visible = classKey.SafeGetValueAsString("MRUList", out string mruList) && mruList.Contains(valueName);
            string path = classKey.GetValue(valueName)?.ToString();
            // When no command under the Applications key resolves to an existing file, the
            // fallback path is used and the entry is hidden, even if that fallback finds a path.
            if (!DeterminePathFromApplication(path, out string appPath))
            {
                visible = false;
                appPath = DeterminePath(path);
            }
            if (!FileExtensionSupportedByApplication(path, Name))
            {
                visible = false;
            }
            // The executable name gives way to the application's display name only when a path is
            // known.
            if (!string.IsNullOrEmpty(appPath) && OpenWithListLogic.DetermineAppName(appPath, out string name))
            {
                path = name;
            }

            AddApplication(new ApplicationEntry(path, appPath, EntryType.CurrentUser, classKey.ToString(), valueName, visible, _log));
        }
    }
    /// <summary>
    /// Reads the per-user OpenWithProgIDs, where each value name is a ProgID; one whose command
    /// cannot be resolved is still listed, but hidden.
    /// </summary>
    private void LoadCurrentUserProgIds()
    {
        using RegistryKey classKey = Registry.CurrentUser.OpenSubKey($@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{Name}\OpenWithProgIDs");
        if (!classKey.SafeGetValueNames(out string[] valueNames))
        {
            return;
        }
        foreach (string valueName in valueNames)
        {
            if (string.IsNullOrEmpty(valueName))
            {
                continue;
            }
            string name = valueName;
            bool visible = true;
            if (!OpenWithListLogic.DeterminePathFromProgId(valueName, out string path))
            {
                visible = false;
            }

            // The name falls back from the display name to the executable's file name, then to the
            // ProgID itself. When no path was found, newPath stays empty.
            if (PathHelper.GetPathAndArguments(path, out string newPath, out string _))
            {
                if (OpenWithListLogic.DetermineAppName(newPath, out string outName))
                {
                    name = outName;
                }
                else
                {
                    string fileName = Path.GetFileName(newPath);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        name = fileName;
                    }
                }
            }
            AddApplication(new ApplicationEntry(name, newPath, EntryType.CurrentUserId, classKey.ToString(), valueName, visible, _log));
        }
    }
    /// <summary>
    /// The machine-wide OpenWithList stores executable names as subkey names and has no MRU list,
    /// so visibility depends only on resolution and supported types.
    /// </summary>
    private void LoadAllOpenWithList()
    {
        using RegistryKey classKey = Registry.ClassesRoot.OpenSubKey(Name + @"\OpenWithList");
        if (!classKey.SafeGetSubKeyNames(out string[] subKeyNames))
        {
            return;
        }
        foreach (string subKeyName in subKeyNames)
        {
            bool visible = true;
            string path = subKeyName;
            if (!DeterminePathFromApplication(path, out string appPath))
            {
                visible = false;
                appPath = DeterminePath(path);
            }
            if (!FileExtensionSupportedByApplication(path, Name))
            {
                visible = false;
            }
            if (OpenWithListLogic.DetermineAppName(appPath, out string name))
            {
                path = name;
            }
            AddApplication(new ApplicationEntry(path, appPath, EntryType.AllUserRoot, classKey.ToString(), subKeyName, visible, _log));
        }
    }
    /// <summary>
    /// Works like LoadCurrentUserProgIds on the machine-wide list, except that an empty value name
    /// is not skipped.
    /// </summary>
    private void LoadAllProgIds()
    {
        using RegistryKey classKey = Registry.ClassesRoot.OpenSubKey(Name + @"\OpenWithProgIDs");
        if (!classKey.SafeGetValueNames(out string[] valueNames))
        {
            return;
        }
        foreach (string valueName in valueNames)
        {
            string name = valueName;
            bool visible = true;
            if (!OpenWithListLogic.DeterminePathFromProgId(valueName, out string path))
            {
                visible = false;
            }

            if (PathHelper.GetPathAndArguments(path, out string newPath, out string _))
            {
                if (OpenWithListLogic.DetermineAppName(newPath, out string outName))
                {
                    name = outName;
                }
                else
                {
                    string fileName = Path.GetFileName(newPath);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        name = fileName;
                    }
                }
            }
            AddApplication(new ApplicationEntry(name, newPath, EntryType.AllUserRootId, classKey.ToString(), valueName, visible, _log));
        }
    }
    /// <summary>
    /// Lists the applications that are registered for the extension's perceived type rather than
    /// for the extension itself.
    /// </summary>
    private void LoadPerceivedType()
    {
        using RegistryKey classKey = Registry.ClassesRoot.OpenSubKey(Name);
        if (!classKey.SafeGetValueAsString("PerceivedType", out string perceivedType))
        {
            return;
        }
        using RegistryKey perceivedTypeKey = Registry.ClassesRoot.OpenSubKey($@"SystemFileAssociations\{perceivedType}\OpenWithList");
        if (!perceivedTypeKey.SafeGetSubKeyNames(out string[] subKeyNames))
        {
            // With no OpenWithList for the perceived type, a single hidden placeholder named after
            // the type is recorded. It names no subkey, so cleaning it removes nothing.
            AddApplication(new ApplicationEntry(perceivedType, string.Empty, EntryType.PerceivedType, classKey.ToString(), string.Empty, false, _log));
            return;
        }
        foreach (string subKeyName in subKeyNames)
        {
            string path = subKeyName;
            bool visible = true;
            string appPath = string.Empty;
            using RegistryKey appKey = Registry.ClassesRoot.OpenSubKey($@"Applications\{subKeyName}");
            // With no Applications key for the subkey, the entry keeps the bare subkey name and an
            // empty path, and stays visible.
            if (appKey != null)
            {
                if (!DeterminePathFromApplication(subKeyName, out string commandPath))
                {
                    visible = false;
                    appPath = DeterminePath(path);
                }
                else
                {
                    // The return value is ignored; commandPath is already an existing executable
                    // path here.
                    PathHelper.GetPathAndArguments(commandPath, out appPath, out string _);
                    using RegistryKey supportedTypesKey = appKey.OpenSubKey($@"SupportedTypes");
                    // The entry stays visible only if SupportedTypes exists and lists the
                    // extension, compared case-sensitively. Unlike
                    // FileExtensionSupportedByApplication, a missing SupportedTypes key hides the
                    // entry.
                    if (!supportedTypesKey.SafeGetValueNames(out string[] valueNames) || !valueNames.Contains(Name))
                    {
                        visible = false;
                    }
                }

                if (!string.IsNullOrEmpty(appPath) && OpenWithListLogic.DetermineAppName(appPath, out string name))
                {
                    path = name;
                }
            }
            // The key recorded is the perceived type's OpenWithList, not the extension's key.
            AddApplication(new ApplicationEntry(path, appPath, EntryType.PerceivedType, perceivedTypeKey.ToString(), subKeyName, visible, _log));
        }
    }
    /// <summary>
    /// Yields up to two default-program entries: the per-user UserChoice Progid, then the extension
    /// key's default value treated as a ProgID.
    /// </summary>
    private IEnumerable<ApplicationEntry> GetStandardApps()
    {
        List<ApplicationEntry> entries = [];

        using RegistryKey userChoiceKey = Registry.CurrentUser.OpenSubKey($@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{Name}\UserChoice");
        if (userChoiceKey.SafeGetValueAsString("Progid", out string classChoice))
        {
            string choicePath;
            if (classChoice.StartsWith("Applications\\", StringComparison.OrdinalIgnoreCase))
            {
                // Substring(13) strips the 13-character "Applications\" prefix; for example,
                // "Applications\app.exe" becomes "app.exe".
                DeterminePathFromApplication(classChoice.Substring(13), out choicePath);
            }
            else
            {
                OpenWithListLogic.DeterminePathFromProgId(classChoice, out choicePath);
            }
            // When neither lookup finds a path, no user-choice entry is added.
            if (!string.IsNullOrEmpty(choicePath))
            {
                string suggestedName = Path.GetFileNameWithoutExtension(choicePath);
                if (OpenWithListLogic.DetermineAppName(choicePath, out string outName))
                {
                    suggestedName = outName;
                }
                entries.Add(new ApplicationEntry(suggestedName, choicePath, EntryType.StandardApplication, userChoiceKey.ToString(), "Progid", true, _log));
            }
        }

        using RegistryKey rootClassKey = Registry.ClassesRoot.OpenSubKey(Name);
        if (rootClassKey.SafeGetValueAsString(string.Empty, out string classType) && OpenWithListLogic.DeterminePathFromProgId(classType, out string classTypePath))
        {
            string suggestedName = OpenWithListLogic.DetermineAppName(classTypePath, out string outName) ? outName : Path.GetFileNameWithoutExtension(classTypePath);
            // The class-root entry is visible only when no user-choice entry was added, so at most
            // one default is visible.
            entries.Add(new ApplicationEntry(suggestedName, classTypePath, EntryType.StandardApplicationRoot, rootClassKey.ToString(), string.Empty, entries.Count == 0, _log));
        }
        return entries;
    }
    #endregion

    #region Clean
    /// <summary>
    /// Deletes every hidden open-with entry; default programs are never touched here. The
    /// simulation flag is passed to each Delete, and the lists are changed only when it is off.
    /// </summary>
    public void CleanInvisible(bool simulation)
    {
        bool exists = _entries.Any();
        List<ApplicationEntry> entriesToDelete = [];

        // Hidden Entries
        if (exists)
        {
            List<ApplicationEntry> hidden = _entries.FindAll(p => !p.Visible);
            entriesToDelete.AddRange(hidden);
        }

        // Perform
        if (entriesToDelete.Any())
        {
            foreach (ApplicationEntry entry in entriesToDelete)
            {
                entry.Delete(simulation);
            }
            if (!simulation)
            {
                // Only _additionalEntries is pruned, so deleted extra entries are not re-appended
                // on reload; _entries keeps them until the next LoadEntries.
                foreach (ApplicationEntry entry in entriesToDelete)
                {
                    if (_additionalEntries.Contains(entry))
                    {
                        _additionalEntries.Remove(entry);
                    }
                }
            }
        }
    }
    #endregion

    #region Helper
    /// <summary>
    /// Resolves Applications\&lt;exe&gt;\shell\open\command first, then tries every verb under
    /// shell. It returns true only when an existing executable was found.
    /// </summary>
    private static bool DeterminePathFromApplication(string exeName, out string appPath)
    {
        appPath = string.Empty;
        if (string.IsNullOrEmpty(exeName))
        {
            return false;
        }
        const string openVerbKey = "shell\\open";
        string key = $@"Applications\{exeName}\{openVerbKey}";
        if (ShellCommandPathHelper.CheckKeyForValidCommandPath(Registry.ClassesRoot, key, out string commandPath))
        {
            appPath = commandPath;
        }
        else if (ShellCommandPathHelper.CheckSubKeysForValidCommandPath(Registry.ClassesRoot, $@"Applications\{exeName}\shell", out commandPath))
        {
            appPath = commandPath;
        }
        return !string.IsNullOrEmpty(appPath);
    }
    /// <summary>
    /// Fallback path: the Path value under a per-user, application-specific key named after the
    /// executable, or empty when absent. The file's existence is not checked.
    /// </summary>
    private static string DeterminePath(string exeName)
    {
        if (string.IsNullOrEmpty(exeName))
        {
            return string.Empty;
        }
        string key = $@"Software\Microsoft\IntelliPoint\AppSpecific\{exeName}";
        using RegistryKey regKey = Registry.CurrentUser.OpenSubKey(key);
        return regKey?.GetValue("Path")?.ToString() ?? string.Empty;
    }
    /// <summary>
    /// Empty inputs give false. A missing SupportedTypes key counts as supporting every extension;
    /// an existing key must list the extension as a case-sensitive value name. For example, app.exe
    /// with no SupportedTypes key gives true.
    /// </summary>
    private static bool FileExtensionSupportedByApplication(string exeName, string fileExtension)
    {
        if (string.IsNullOrEmpty(exeName) || string.IsNullOrEmpty(fileExtension))
        {
            return false;
        }
        string key = $@"Applications\{exeName}\SupportedTypes";
        using RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(key);
        return regKey == null || regKey.GetValueNames().Contains(fileExtension);
    }
    #endregion
}
