using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AbStartup.Enums;
using AbStartup.Interfaces;
using AbStartup.Models;
using Microsoft.Win32;

namespace AbStartup
{
    /// <summary>
    /// The autostart entries of Windows: Run and RunOnce keys, the Startup folders of the user and of all
    /// users, and the Task Scheduler where the machine has one.
    /// </summary>
    public class AbStartupController
    {
        private const string ShellFoldersKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders";

        /// <summary>
        /// Active and deactivated entries; with <paramref name="onlyActivated"/> the active ones only.
        /// </summary>
        public AutostartResult GetAutostartEntries(bool onlyActivated)
        {
            IEnumerable<IAutostartEntry> entries = new RegistryStartupController().GetAutostartEntries(false).Items
                .Concat(GetFolderEntries(GetStartupFolder(Registry.CurrentUser, "Startup", Environment.SpecialFolder.Startup)))
                .Concat(GetFolderEntries(GetStartupFolder(Registry.LocalMachine, "Common Startup", Environment.SpecialFolder.CommonStartup)))
                .Concat(TaskSchedulerReader.GetEntries());
            return new AutostartResult(entries.Where(e => !onlyActivated || e.Status == Status.Activated));
        }

        /// <summary>
        /// Adds a program to the current user's Run key.
        /// </summary>
        public RegistryEntry CreateRegistryEntry(string name, string pathWithParameter)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryStartupController.RunKeyPath))
            {
                key.SetValue(name, pathWithParameter);
            }

            return new RegistryEntry(Registry.CurrentUser, RegistryStartupController.RunKeyPath, name, pathWithParameter);
        }

        /// <summary>
        /// The folder as the shell folders key names it (where Windows keeps redirected folders), else as
        /// the system tells it.
        /// </summary>
        private static string GetStartupFolder(RegistryKey root, string valueName, Environment.SpecialFolder folder)
        {
            using (RegistryKey key = root.OpenSubKey(ShellFoldersKeyPath))
            {
                return key?.GetValue(valueName) as string ?? Environment.GetFolderPath(folder);
            }
        }

        private static IEnumerable<IAutostartEntry> GetFolderEntries(string folder)
        {
            if (string.IsNullOrEmpty(folder))
            {
                return Enumerable.Empty<IAutostartEntry>();
            }

            return new[] { folder, Path.Combine(folder, AutostartEntry.DisabledName) }
                .Where(Directory.Exists)
                .SelectMany(Directory.GetFiles)
                .Where(f => !Path.GetFileName(f).Equals("desktop.ini", StringComparison.OrdinalIgnoreCase))
                .Select(f => new AutostartFolderEntry(f));
        }
    }
}
