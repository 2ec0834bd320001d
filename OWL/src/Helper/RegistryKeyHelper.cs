/*
 * Registry read extensions that treat a null key as empty, plus lookups that resolve a shell
 * command under a key to an existing executable. The extensions return false instead of failing,
 * so the lookups can open optional subkeys without null checks. Each lookup passes the command
 * string to PathHelper.GetPathAndArguments with the existence check on.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace OWL.Helper;
public static class RegistryKeyHelper
{
    /// <summary>
    /// A null key and a key with no subkeys both give an empty array and false.
    /// </summary>
    public static bool SafeGetSubKeyNames(this RegistryKey registryKey, out string[] subKeyNames)
    {
        subKeyNames = registryKey?.GetSubKeyNames() ?? [];
        return subKeyNames.Length != 0;
    }
    public static bool SafeGetValueNames(this RegistryKey registryKey, out string[] valueNames)
    {
        valueNames = registryKey?.GetValueNames() ?? [];
        return valueNames.Length != 0;
    }
    /// <summary>
    /// An empty valueName reads the key's default value; a null key, a missing value or an empty
    /// string all give false.
    /// </summary>
    public static bool SafeGetValueAsString(this RegistryKey registryKey, string valueName, out string value)
    {
        value = registryKey?.GetValue(valueName)?.ToString();
        return !string.IsNullOrEmpty(value);
    }
}

internal static class ShellCommandPathHelper
{
    /// <summary>
    /// Tries each verb subkey in enumeration order and stops at the first whose command resolves to
    /// an existing file; a missing shell key yields false.
    /// </summary>
    internal static bool CheckSubKeysForValidCommandPath(RegistryKey parentKey, string regPath, out string commandPath)
    {
        using RegistryKey shellKey = parentKey.OpenSubKey(regPath);
        if (shellKey.SafeGetSubKeyNames(out string[] subKeyNames))
        {
            foreach (string verb in subKeyNames)
            {
                if (CheckKeyForValidCommandPath(shellKey, verb, out commandPath))
                {
                    return true;
                }
            }
        }

        commandPath = null;
        return false;
    }
    /// <summary>
    /// Reads the default value of subKeyName\command and keeps only the executable part; the
    /// arguments are discarded.
    /// </summary>
    internal static bool CheckKeyForValidCommandPath(RegistryKey parentKey, string subKeyName, out string commandPath)
    {
        commandPath = null;

        using RegistryKey commandKey = parentKey.OpenSubKey(subKeyName + @"\command");
        return commandKey.SafeGetValueAsString(string.Empty, out string path) &&
            PathHelper.GetPathAndArguments(path, out commandPath, out string _, true);
    }
    internal static bool CheckForValidRelativeCommandPath(string path, out string commandPath)
    {
        // Only bare file names, with no backslash and no drive colon, are looked up.
        if (!string.IsNullOrEmpty(path) && !path.Contains(@"\") && !path.Contains(":"))
        {
            using RegistryKey muiCacheKey = Registry.ClassesRoot.OpenSubKey(@"Local Settings\Software\Microsoft\Windows\Shell\MuiCache");
            if (muiCacheKey.SafeGetValueNames(out string[] valueNames))
            {
                // The first value name ending in a backslash plus the name is taken; if that file
                // does not exist, later matches are not tried.
                string appPath = valueNames.FirstOrDefault(p => p.EndsWith(@"\" + path));
                if (!string.IsNullOrEmpty(appPath) && File.Exists(appPath))
                {
                    commandPath = appPath;
                    return true;
                }
            }
        }
        commandPath = null;
        return false;
    }
}
