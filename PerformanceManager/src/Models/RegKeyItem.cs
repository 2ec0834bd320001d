using AbLog.Commons.Interfaces;

using Microsoft.Win32;

using System;
using System.Collections.Generic;

namespace PerformanceManager.Models;

/// <summary>
/// One registry value of a performance setting: where it lives, its kind and the values it may take.
/// </summary>
public class RegKeyItem
{
    private readonly RegistryHive _hive;
    private readonly string _subKey;
    private readonly RegistryValueKind _kind;
    private readonly IAbLog _log;

    /// <summary>
    /// The value name inside the key.
    /// </summary>
    public string KeyName { get; }

    /// <summary>
    /// The key that holds the value; null while the key does not exist.
    /// </summary>
    public RegistryKey RegKey { get; private set; }

    /// <summary>
    /// The value as stored now; null when it is not set.
    /// </summary>
    public object CurrentValue => GetValue();

    /// <summary>
    /// The value Windows uses when none is set.
    /// </summary>
    public object DefaultValue { get; }

    /// <summary>
    /// The values the setting offers (ints for DWORD values, strings for text values).
    /// </summary>
    public List<object> Values { get; }

    public RegKeyItem(RegistryHive hive, string subKey, string keyName, RegistryValueKind kind, object defaultValue, List<object> values, IAbLog log)
    {
        _hive = hive;
        _subKey = subKey;
        _kind = kind;
        _log = log;
        KeyName = keyName;
        DefaultValue = defaultValue;
        Values = values;
        RegKey = OpenKey();
    }

    /// <summary>
    /// Reads the value from the registry: an int for a DWORD, a string for a text value, null when unset.
    /// </summary>
    public object GetValue()
    {
        return RegKey?.GetValue(KeyName);
    }

    /// <summary>
    /// Writes the value in the item's kind, creating the key when it is missing. Errors are logged.
    /// </summary>
    public void SetValue(object value)
    {
        try
        {
            using (var key = RegistryKey.OpenBaseKey(_hive, RegistryView.Registry64).CreateSubKey(_subKey))
            {
                key.SetValue(KeyName, _kind == RegistryValueKind.DWord ? Convert.ToInt32(value) : value.ToString(), _kind);
            }
            RegKey ??= OpenKey();
        }
        catch (Exception ex)
        {
            _log?.Error($"Could not set {_subKey}\\{KeyName} to '{value}'", ex);
        }
    }

    private RegistryKey OpenKey()
    {
        return RegistryKey.OpenBaseKey(_hive, RegistryView.Registry64).OpenSubKey(_subKey);
    }
}
