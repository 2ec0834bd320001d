/*
 * Lists the value entries of six Run and RunOnce keys, each also read in its AutorunsDisabled
 * subkey so that deactivated entries appear beside active ones. Every entry found is built as a
 * RegistryEntry, whose status follows from the key path it was read from.
 */
using System.Collections.Generic;
using System.Linq;
using AbStartup.Enums;
using AbStartup.Interfaces;
using AbStartup.Models;
using Microsoft.Win32;

namespace AbStartup
{
    /// <summary>
    /// The autostart entries of the Run and RunOnce keys of HKCU and HKLM (and HKLM's WOW6432Node).
    /// </summary>
    public class RegistryStartupController
    {
        internal const string RunKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        private const string RunOnceKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";

        private static readonly (RegistryKey Root, string Path)[] RunKeys =
        {
            (Registry.CurrentUser, RunKeyPath),
            (Registry.CurrentUser, RunOnceKeyPath),
            (Registry.LocalMachine, RunKeyPath),
            (Registry.LocalMachine, RunOnceKeyPath),
            (Registry.LocalMachine, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Run"),
            (Registry.LocalMachine, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\RunOnce")
        };

        /// <summary>
        /// Active and deactivated entries; with <paramref name="onlyActivated"/> the active ones only.
        /// </summary>
        public AutostartResult GetAutostartEntries(bool onlyActivated)
        {
            var entries = new List<IAutostartEntry>();
            foreach ((RegistryKey root, string path) in RunKeys)
            {
                AddEntries(root, path, entries);
                AddEntries(root, path + "\\" + AutostartEntry.DisabledName, entries);
            }

            // The filter runs at once, since AutostartResult copies the sequence into its own
            // list.
            return new AutostartResult(entries.Where(e => !onlyActivated || e.Status == Status.Activated));
        }

        private static void AddEntries(RegistryKey root, string path, List<IAutostartEntry> entries)
        {
            using (RegistryKey key = root.OpenSubKey(path))
            {
                // A missing key gives null from OpenSubKey and so no names.
                foreach (string name in key?.GetValueNames() ?? new string[0])
                {
                    // The key's default value (empty name) and values that are not strings, such
                    // as DWORDs, are skipped. GetValue without options expands REG_EXPAND_SZ text
                    // before it is split.
                    if (name.Length > 0 && key.GetValue(name) is string command)
                    {
                        entries.Add(new RegistryEntry(root, path, name, command));
                    }
                }
            }
        }
    }
}
