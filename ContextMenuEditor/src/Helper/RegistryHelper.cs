/*
 * Wraps Microsoft.Win32 registry calls and adds recursive depth-first searches by key name,
 * compared case-insensitively. HasKey, FindAndGetKey and FindAndGetParent descend through every
 * level until the first match, so a name anywhere below the start key counts. The controller
 * chains them by first testing with HasKey and then fetching or deleting. Keys returned by
 * FindAndGetKey are opened writable, and the caller must close them.
 */
using Microsoft.Win32;
using System;
using System.Linq;

namespace ContextMenuEditor.Helper
{
    public class RegistryHelper
    {
        public static RegistryKey CreateKey(RegistryKey parent, string subkey)
        {
            return parent.CreateSubKey(subkey, true);
        }

        public static bool DeleteKey(RegistryKey parent, string subKey)
        {
            try
            {
                // Locates the key that holds the first ShellNew found below parent, whatever
                // subKey names.
                var key = FindAndGetParent(parent, "ShellNew");

                // Single throws when no child or more than one child matches. That error, and any
                // failure from DeleteSubKey, is swallowed, and the method returns false.
                var result = key.GetSubKeyNames().Single(x => x.Equals(subKey, StringComparison.OrdinalIgnoreCase));
                if (!string.IsNullOrWhiteSpace(result))
                {
                    key.DeleteSubKey(subKey);
                    return true;
                }
            }
            catch { }

            return false;
        }

        public static void CreateValue(RegistryKey parent, RegistryValueKind valueKind, string name, object value)
        {
            parent.SetValue(name, value, valueKind);
        }

        public static object ReadValue(RegistryKey parent, string name)
        {
            return parent.GetValue(name);
        }

        /// <summary>
        /// A match must also hold at least one value. An empty match is not enough, but its
        /// children are still searched, and each opened subkey is disposed before returning.
        /// </summary>
        public static bool HasKey(RegistryKey key, string keyWord)
        {
            var subKeyCount = key.SubKeyCount;

            if (subKeyCount > 0)
            {
                foreach (var keyName in key.GetSubKeyNames())
                {
                    using (var subKey = key.OpenSubKey(keyName))
                    {
                        if (keyName.Equals(keyWord, StringComparison.OrdinalIgnoreCase) && subKey.ValueCount > 0)
                        {
                            return true;
                        }

                        if (HasKey(subKey, keyWord))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a writable handle to the first matching descendant, or null. Intermediate keys
        /// are disposed, but the result is not.
        /// </summary>
        public static RegistryKey FindAndGetKey(RegistryKey original, string keyName)
        {
            foreach (var name in original.GetSubKeyNames())
            {
                if (name.Equals(keyName, StringComparison.OrdinalIgnoreCase))
                {
                    return original.OpenSubKey(name, true);

                }

                using (var subKey = original.OpenSubKey(name, true))
                {
                    var foundKey = FindAndGetKey(subKey, keyName);
                    if (foundKey != null)
                    {
                        return foundKey;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the key that directly contains keyName, which can be original itself, or null
        /// when none exists.
        /// </summary>
        public static RegistryKey FindAndGetParent(RegistryKey original, string keyName)
        {
            foreach (var name in original.GetSubKeyNames())
            {
                if (name.Equals(keyName, StringComparison.OrdinalIgnoreCase))
                {
                    return original;
                }

                var subKey = original.OpenSubKey(name, true);
                var foundKey = FindAndGetParent(subKey, keyName);
                // Kept open only when it is the parent returned.
                if (foundKey != subKey)
                {
                    subKey.Close();
                }
                if (foundKey != null)
                {
                    return foundKey;
                }
            }

            return null;
        }
    }
}
