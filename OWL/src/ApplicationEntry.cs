/*
 * Builds one application entry for a file extension from a registry key path string and a value
 * name, and lets callers read, compare and delete the registry data behind it. Value and Delete
 * both re-resolve the stored key string through GetRegistryKeyFromString, which opens a writable
 * key that each caller disposes. Equality uses Path and falls back to Name. Ordering uses
 * visibility, then type, then name. Delete picks what to remove by Type. With simulation set it
 * touches nothing, and any exception is logged at debug level and swallowed.
 */
using AbLog.Commons.Interfaces;
using Microsoft.Win32;
using OWL.Models;
using System;
using System.Globalization;
using System.Linq;
using static OWL.Helper.RegistryKeyHelper;

namespace OWL
{
    public class ApplicationEntry : IEquatable<ApplicationEntry>, IComparable<ApplicationEntry>
    {
        /// <summary>
        /// May be null; every use goes through the null-conditional operator, so entries also work
        /// without logging.
        /// </summary>
        private readonly IAbLog _log;

        public string Name { get; }

        public string Path { get; }

        public EntryType Type { get; }

        public string RegistryKey { get; }

        public string RegistryValue { get; }

        public bool Visible { get; }

        public bool Selected { get; set; }

        /// <summary>
        /// Reads the registry on every access rather than caching. It yields an empty string when
        /// the key string is empty, the hive is not one of the three handled, the key is missing or
        /// the value is absent.
        /// </summary>
        public string Value
        {
            get
            {
                using (RegistryKey rkey = GetRegistryKeyFromString(this.RegistryKey))
                {
                    return rkey?.GetValue(this.RegistryValue)?.ToString() ?? string.Empty;
                }
            }
        }

        public ApplicationEntry(string name, string path, EntryType type, string registryKey, string registryValue, bool visible, IAbLog log)
        {
            this.Name = name;
            this.Type = type;
            this.Path = path;
            this.RegistryKey = registryKey;
            this.RegistryValue = registryValue;
            this.Visible = visible;
            _log = log;
        }

        #region IEquatable and IComparable

        /// <summary>
        /// Path decides first, compared ordinally and ignoring case, so "C:\App\A.exe" equals
        /// "c:\app\a.EXE". Two empty paths fall back to Name, compared case-insensitively with the
        /// invariant culture, and two empty names count as equal. One empty and one non-empty path
        /// or name count as unequal.
        /// </summary>
        public bool Equals(ApplicationEntry other)
        {
            if (other == null)
                return false;

            if (string.IsNullOrEmpty(this.Path) && string.IsNullOrEmpty(other.Path))
            {
                if (string.IsNullOrEmpty(this.Name) && string.IsNullOrEmpty(other.Name))
                    return true;
                else if (string.IsNullOrEmpty(this.Name))
                    return false;
                else if (string.IsNullOrEmpty(other.Name))
                    return false;
                else
                    return this.Name.Equals(other.Name, StringComparison.InvariantCultureIgnoreCase);
            }
            else if (string.IsNullOrEmpty(this.Path))
                return false;
            else if (string.IsNullOrEmpty(other.Path))
                return false;

            return this.Path.Equals(other.Path, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Greater means later in an ascending sort. Invisible entries come before visible ones,
        /// and StandardApplication entries come after all other types. Among
        /// non-StandardApplication entries, StandardApplicationRoot comes last, and names decide
        /// the rest, with empty names first. For example, a visible entry compared with an
        /// invisible one returns 1 before type or name are looked at.
        /// </summary>
        public int CompareTo(ApplicationEntry other)
        {
            if (other == null)
                return 1;

            // comparison based on visible state
            if (this.Visible && !other.Visible)
                return 1;
            else if (other.Visible && !this.Visible)
                return -1;

            // comparison based on entry type
            if (this.Type == EntryType.StandardApplication && other.Type != EntryType.StandardApplication)
                return 1;
            else if (other.Type == EntryType.StandardApplication && this.Type != EntryType.StandardApplication)
                return -1;

            // Reached only when both or neither are StandardApplication, so this ranks
            // StandardApplicationRoot within that group.
            if (this.Type == EntryType.StandardApplicationRoot && other.Type != EntryType.StandardApplicationRoot)
                return 1;
            else if (other.Type == EntryType.StandardApplicationRoot && this.Type != EntryType.StandardApplicationRoot)
                return -1;

            if (string.IsNullOrEmpty(this.Name) && string.IsNullOrEmpty(other.Name))
                return 0;
            else if (string.IsNullOrEmpty(this.Name))
                return -1;
            else if (string.IsNullOrEmpty(other.Name))
                return 1;
            else
                return string.Compare(this.Name, other.Name, ignoreCase: true, culture: CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns Name unchanged, so it is null when the entry was built with a null name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        #endregion IEquatable and IComparable

        /// <summary>
        /// With simulation true no branch writes to the registry; only the key is opened. A null
        /// key from an unresolvable RegistryKey string makes the non-simulated DeleteValue calls
        /// throw, which ends in the catch below.
        /// </summary>
        public void Delete(bool simulation)
        {
            RegistryKey key = null;

            try
            {
                using (key = GetRegistryKeyFromString(this.RegistryKey))
                {
                    if (this.Type == EntryType.CurrentUser)
                    {
                        if (simulation == false)
                        {
                            if (key.SafeGetValueAsString("MRUList", out string mruList))
                            {
                                // Removes every occurrence of the value name's text from the
                                // MRUList string, e.g. MRUList "cab" with RegistryValue "a"
                                // becomes "cb".
                                string newMRUList = mruList.Replace(this.RegistryValue, "");
                                key.SetValue("MRUList", newMRUList);
                            }

                            // Runs even when no MRUList was found, so the value itself is always
                            // targeted for CurrentUser entries.
                            key.DeleteValue(this.RegistryValue);
                        }
                    }
                    else if (this.Type == EntryType.AllUserRoot || this.Type == EntryType.PerceivedType)
                    {
                        // For AllUserRoot and PerceivedType, RegistryValue names a subkey of an
                        // OpenWithList, and the whole subtree under it is removed, not a single value.
                        if (!string.IsNullOrEmpty(this.RegistryValue))
                        {
                            this.DeleteRegistryKeyRecursive(simulation, key, this.RegistryValue);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(this.RegistryValue))
                        {
                            if (simulation == false)
                            {
                                key.DeleteValue(this.RegistryValue);
                            }
                        }
                        else
                        {
                            if (simulation == false)
                            {
                                // An empty name addresses the key's default value.
                                key.DeleteValue("");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Covers all branches, including a missing value or a refused write, so the caller
                // never sees a failure from Delete.
                _log?.Debug(key?.Name, e);
            }
        }

        /// <summary>
        /// Children are removed depth-first before their parent, because DeleteSubKey fails on a
        /// key that still has subkeys. A key without subkeys is removed as well.
        /// </summary>
        private void DeleteRegistryKeyRecursive(bool simulation, RegistryKey root, string keyName)
        {
            // Opened writable because its own subkeys are deleted through it in the recursion.
            // Simulation still walks the whole tree and opens every key, but deletes nothing.
            if (root == null || string.IsNullOrEmpty(keyName)) return;
            using (RegistryKey rkey = root.OpenSubKey(keyName, true))
            {
                if (rkey != null)
                {
                    rkey.SafeGetSubKeyNames(out string[] subkeyNames);
                    foreach (string subkeyName in subkeyNames)
                    {
                        this.DeleteRegistryKeyRecursive(simulation, rkey, subkeyName);
                    }

                    // Runs after all children are handled, while rkey is still open in the using
                    // block.
                    if (simulation == false)
                        root.DeleteSubKey(keyName);
                }
            }
        }

        /// <summary>
        /// Gets RegistryKey from a string path like "HKEY_CURRENT_USER\Software"
        /// </summary>
        /// <param name="registryPath">The 'path'</param>
        /// <returns></returns>
        private static RegistryKey GetRegistryKeyFromString(string registryPath)
        {
            // Text before the first backslash names the hive. For "HKEY_CURRENT_USER\Software\X"
            // that gives Registry.CurrentUser with subpath "Software\X". A path without any
            // backslash makes Substring(0, -1) throw ArgumentOutOfRangeException. Unknown hives
            // and an empty subpath such as "HKEY_CURRENT_USER\" return null.
            if (string.IsNullOrEmpty(registryPath))
                return null;

            string rkeyString = registryPath.Substring(0, registryPath.IndexOf("\\"));
            RegistryKey rkey = null;
            if (rkeyString.Equals("HKEY_CLASSES_ROOT", StringComparison.OrdinalIgnoreCase))
                rkey = Registry.ClassesRoot;
            else if (rkeyString.Equals("HKEY_LOCAL_MACHINE", StringComparison.OrdinalIgnoreCase))
                rkey = Registry.LocalMachine;
            else if (rkeyString.Equals("HKEY_CURRENT_USER", StringComparison.OrdinalIgnoreCase))
                rkey = Registry.CurrentUser;

            if (rkey != null)
            {
                string subPath = registryPath.Substring(registryPath.IndexOf("\\") + 1);
                if (!string.IsNullOrEmpty(subPath))
                {
                    // Opened writable so Delete can change it. The caller owns the returned key
                    // and must dispose it.
                    return rkey.OpenSubKey(subPath, true);
                }
            }

            return null;
        }
    }
}
