/*
 * Models one string value in a Run or RunOnce key, remembered by its root hive and subkey path.
 * SetKey keeps the path, Status and the read-only RegistryKey in step; the status is Deactivated
 * exactly when the path ends in \AutorunsDisabled. ChangeStatus moves the value between the key
 * and that subkey, then calls SetKey on the new path.
 */
using System;
using AbStartup.Enums;
using Microsoft.Win32;

namespace AbStartup.Models
{
    /// <summary>
    /// A value of a Run or RunOnce key; a deactivated one sits in the key's <c>AutorunsDisabled</c> subkey.
    /// </summary>
    public class RegistryEntry : AutostartEntry
    {
        private readonly RegistryKey _root;
        private string _subKeyPath;

        internal RegistryEntry(RegistryKey root, string subKeyPath, string name, string command)
            : this(root, subKeyPath, name, SplitCommand(command))
        {
        }

        private RegistryEntry(RegistryKey root, string subKeyPath, string name, (string Path, string Arguments) command)
            : base(name, command.Path, command.Arguments)
        {
            _root = root;
            SetKey(subKeyPath);
        }

        public override Location Location => Location.REGISTRY;

        /// <summary>
        /// The key that holds the value; its <c>Name</c> is the full key path.
        /// </summary>
        public RegistryKey RegistryKey { get; private set; }

        public override void Delete()
        {
            using (RegistryKey key = _root.OpenSubKey(_subKeyPath, true))
            {
                key?.DeleteValue(Name, false);
            }
        }

        public override void ChangeStatus(Status status)
        {
            // Deactivating appends \AutorunsDisabled; activating cuts that name plus its
            // backslash, so ...\Run\AutorunsDisabled becomes ...\Run. Any other pair of statuses
            // returns without change.
            string target = status == Status.Deactivated && Status == Status.Activated ? _subKeyPath + "\\" + DisabledName
                : status == Status.Activated && Status == Status.Deactivated ? _subKeyPath.Substring(0, _subKeyPath.Length - DisabledName.Length - 1)
                : null;
            if (target == null)
            {
                return;
            }

            using (RegistryKey from = _root.OpenSubKey(_subKeyPath, true))
            using (RegistryKey to = _root.CreateSubKey(target))
            {
                // Reading without expansion and passing the stored kind keeps an expandable string
                // such as %ProgramFiles%\x.exe unexpanded, and of the same type, in the new key.
                to.SetValue(Name, from.GetValue(Name, null, RegistryValueOptions.DoNotExpandEnvironmentNames), from.GetValueKind(Name));
                from.DeleteValue(Name);
            }

            SetKey(target);
        }

        private void SetKey(string subKeyPath)
        {
            _subKeyPath = subKeyPath;
            Status = subKeyPath.EndsWith("\\" + DisabledName, StringComparison.OrdinalIgnoreCase) ? Status.Deactivated : Status.Activated;
            // The previous handle is disposed before the key at the new path is opened, read-only;
            // RegistryKey is null when that key is missing.
            RegistryKey?.Dispose();
            RegistryKey = _root.OpenSubKey(subKeyPath);
        }

        /// <summary>
        /// Splits a command line into the program (quoted, or up to its ".exe") and the parameters.
        /// </summary>
        private static (string Path, string Arguments) SplitCommand(string command)
        {
            command = command.Trim();
            // A quoted command such as "C:\A b\x.exe" -m splits into C:\A b\x.exe and -m, since
            // the base constructor trims the parameters. Without a closing quote, IndexOf gives -1
            // and the command falls through to the .exe search.
            int end = command.StartsWith("\"") ? command.IndexOf('"', 1) : -1;
            if (end > 0)
            {
                return (command.Substring(1, end - 1), command.Substring(end + 1));
            }

            // Unquoted, C:\x.exe /s splits after .exe into C:\x.exe and /s; with no .exe, the
            // whole command stripped of quotes is the path and there are no parameters.
            end = command.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            return end < 0 ? (command.Trim('"'), null) : (command.Substring(0, end + 4), command.Substring(end + 4));
        }
    }
}
