/*
 * Reads and edits the file-extension keys under HKEY_CLASSES_ROOT that feed the Windows "New"
 * menu, where an extension counts as listed when a ShellNew key holding at least one value sits
 * somewhere below it. GetEntries turns every dot-prefixed key into a NewEntry, CreateEntry writes
 * NullFile = "1" into a ShellNew key, and DeleteEntry removes one. Each acts only for
 * ContextMenuItem.New and otherwise returns an empty list, null or false. All searching and
 * writing goes through RegistryHelper.
 */
using AbLog.Commons.Interfaces;
using ContextMenuEditor.Helper;
using ContextMenuEditor.Model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContextMenuEditor
{
    public class ContextEditorController
    {
        /// <summary>
        /// May be null, in which case warnings are dropped by the null-conditional call.
        /// </summary>
        private readonly IAbLog _log;

        public ContextEditorController(IAbLog log)
        {
            _log = log;
        }

        public List<object> GetEntries(ContextMenuItem contextMenu)
        {
            var entries = new List<object>();

            if(contextMenu == ContextMenuItem.New)
            {
                using var classesRoot = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);

                // Only dot-prefixed names such as ".txt" are extensions, so class keys like
                // "txtfile" are skipped.
                var extensions = classesRoot.GetSubKeyNames().Where(s => s.StartsWith("."));

                foreach (var extension in extensions)
                {
                    using var currentKey = classesRoot.OpenSubKey(extension);
                    // HasKey searches the whole subtree, so a ShellNew nested under a deeper
                    // subkey also qualifies, but only when it holds a value.
                    if (RegistryHelper.HasKey(currentKey, "ShellNew"))
                    {
                        var newEntry = new NewEntry
                        {
                            IsEnabled = true,
                            ExtensionName = extension,
                            RegKey = classesRoot.OpenSubKey(extension, true),
                        };

                        // A failure reading ItemName, such as a null key, is only logged and the
                        // entry is still added without a path.
                        try
                        {
                            using var shellNewKey = RegistryHelper.FindAndGetKey(currentKey, "ShellNew");
                            newEntry.DefaultApplicationPath = (string)shellNewKey.GetValue("ItemName", "");
                        }
                        catch (Exception ex)
                        {
                            _log?.Warn("Could not get default application path", ex);
                        }

                        entries.Add(newEntry);
                    }
                }
            }

            return entries;
        }

        public object CreateEntry(ContextMenuItem contextMenu, string targetExtension)
        {
            // Blank input gives null, while an unknown extension throws KeyNotFoundException from
            // GetValidRegistryKey.
            if (string.IsNullOrWhiteSpace(targetExtension))
            {
                return null;
            }

            if(contextMenu == ContextMenuItem.New)
            {
                // For example, "txt" becomes ".txt", and ".txt" stays unchanged.
                if (!targetExtension.StartsWith("."))
                {
                    targetExtension = "." + targetExtension;
                }

                var regKey = GetValidRegistryKey(targetExtension);

                var entry = new NewEntry
                {
                    IsEnabled = true,
                    ExtensionName = targetExtension,
                    RegKey = regKey,
                };

                // A ShellNew that already has values is reused. Otherwise CreateSubKey opens or
                // creates ShellNew directly under the extension key, which covers an existing
                // empty one.
                if (RegistryHelper.HasKey(regKey, "ShellNew"))
                {
                    RegistryHelper.CreateValue(RegistryHelper.FindAndGetKey(regKey, "ShellNew"), RegistryValueKind.String, "NullFile", "1");
                }
                else
                {
                    RegistryHelper.CreateValue(RegistryHelper.CreateKey(regKey, "ShellNew"), RegistryValueKind.String, "NullFile", "1");

                }

                return entry;
            }

            return null;
        }

        public bool DeleteEntry(ContextMenuItem contextMenu, RegistryKey targetKey)
        {
            if(contextMenu == ContextMenuItem.New)
            {
                // Returns false when no ShellNew with values exists below targetKey or when the
                // helper's delete fails.
                if (RegistryHelper.HasKey(targetKey, "ShellNew"))
                {
                    return RegistryHelper.DeleteKey(targetKey, "ShellNew");
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a writable handle to an existing extension key, matched case-insensitively, and
        /// never creates one.
        /// </summary>
        private RegistryKey GetValidRegistryKey(string targetExtension)
        {
            if (!targetExtension.StartsWith("."))
            {
                targetExtension = "." + targetExtension.ToLower();
            }

            var classesRoot = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);

            var extensions = classesRoot.GetSubKeyNames();

            var extensionExists = extensions.Any(entry => entry.Equals(targetExtension, StringComparison.OrdinalIgnoreCase));
            if (extensionExists)
            {
                return classesRoot.OpenSubKey(targetExtension, true);
            }
            else
            {
                throw new KeyNotFoundException($"{targetExtension} could not be found.");
            }
        }
    }
}
