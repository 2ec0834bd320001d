/*
 * Models one sidebar item as an open registry key plus the name and item type looked up for its
 * ID. Subclasses fix the hive, path and category. The constructor tries a writable handle first
 * and drops to a read-only one when access is denied, and records which one it got in IsWritable
 * for SidebarService.
 */
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using ExplorerNavigationEditor.Helper;
using ExplorerNavigationEditor.Model.Enums;
using ExplorerNavigationEditor.Model.Interface;
using Microsoft.Win32;
using System;
using System.Security;

namespace ExplorerNavigationEditor.Model.Entries
{
    /// <summary>
    /// Wraps one registry-backed navigation item. Building one opens the key, or creates it when it
    /// is missing and can be written.
    /// </summary>
    public class ExplorerEntry : IExplorerEntry
    {
        public string Name { get; }
        public string RegistryID { get; }
        public ExplorerCategory Category { get; }
        public ExplorerItemType EntryType { get; }
        public RegistryKey RegKey { get; }
        public bool IsWritable { get; }

        public ExplorerEntry(string registryId, ExplorerCategory category, RegistryKey hive, string registryPath, ILanguage language, IAbLog log)
        {
            IdAllocationHelper allocationHelper = new IdAllocationHelper(language);

            Category = category;
            RegistryID = registryId;

            try
            {
                RegKey = GetRegKey(registryId, hive, registryPath, writeable: true);
                IsWritable = true;
            }
            catch (Exception ex) when (ex is SecurityException || ex is UnauthorizedAccessException)
            {
                // Only security and access exceptions lead to the fallback; any other error,
                // including one from the read-only retry, escapes the constructor.
                log?.Error($"{registryPath} - {registryId}", ex);
                RegKey = GetRegKey(registryId, hive, registryPath, writeable: false);
                IsWritable = false;
            }

            Name = allocationHelper.GetName(registryId);
            EntryType = allocationHelper.GetItemType(registryId);

            if (string.IsNullOrWhiteSpace(Name))
            {
                // A blank name from the lookup becomes this fixed English text, not a translation,
                // so Name is never null or blank after construction.
                Name = "Folder not found";
            }
        }

        private RegistryKey GetRegKey(string registryId, RegistryKey hive, string registryPath, bool writeable)
        {
            RegistryKey regKey = hive.OpenSubKey(registryPath + registryId, writeable);

            if (regKey == null && writeable)
            {
                // Only the writable attempt creates a missing key; the read-only fallback leaves
                // RegKey null then.
                regKey = hive.CreateSubKey(registryPath + registryId);
            }

            return regKey;
        }
    }
}
