using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AbLog.Commons.Interfaces;
using AdjustmentsManager.Model.Interface;
using Microsoft.Win32;

namespace AdjustmentsManager.Model.ActionItems
{
   /// <summary>
   /// One registry value. Of the candidate values, index 0 is the "off" and index 1 the "on" value
   /// of a checkmark; a ComboBox offers all of them; a text field has none and takes its text.
   /// </summary>
   internal class SimpleRegistryItem : IRegistryItem
   {
      private readonly RegistryHive _hive;
      private readonly RegistryValueKind _kind;
      private readonly string _subKey;
      private readonly string _valueName;
      private readonly IAbLog _log;

      public List<object> Values { get; }

      /// <param name="valueName">null or "" for the key's default value</param>
      public SimpleRegistryItem(RegistryHive hive, RegistryValueKind kind, string subKey, string valueName, List<object> values, IAbLog log)
      {
         _hive = hive;
         _kind = kind;
         _subKey = subKey;
         _valueName = valueName ?? string.Empty;
         Values = values;
         _log = log;
      }

      /// <summary>
      /// The stored value, or null when the key or the value is missing.
      /// </summary>
      public object GetValue()
      {
         using (RegistryKey baseKey = RegistryKey.OpenBaseKey(_hive, RegistryView.Registry64))
         using (RegistryKey key = baseKey.OpenSubKey(_subKey))
         {
            return key?.GetValue(_valueName);
         }
      }

      public bool IsActivated()
      {
         return Values.Count > 1 && ValueEquals(GetValue(), Values[1]);
      }

      public bool SetActivated(bool activated)
      {
         return Values.Count > 1 && SetValue(Values[activated ? 1 : 0]);
      }

      /// <summary>
      /// Writes a candidate value or the text of a text field.
      /// </summary>
      public bool SetValue(object value)
      {
         try
         {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(_hive, RegistryView.Registry64))
            using (RegistryKey key = baseKey.CreateSubKey(_subKey))
            {
               // Windows turns an int written as String into text, Mono refuses it: write the text.
               key.SetValue(_valueName, _kind == RegistryValueKind.String ? Convert.ToString(value, CultureInfo.InvariantCulture) : value, _kind);
            }
            return true;
         }
         catch (Exception ex)
         {
            _log?.Error($"Could not write {_hive}\\{_subKey}\\{_valueName}.", ex);
            return false;
         }
      }

      /// <summary>
      /// DWORDs read back as int and text as string, so values compare as text (1 equals "1").
      /// </summary>
      private static bool ValueEquals(object stored, object candidate)
      {
         if (stored is byte[] storedBytes && candidate is byte[] candidateBytes)
            return storedBytes.SequenceEqual(candidateBytes);

         return stored != null && string.Equals(Convert.ToString(stored, CultureInfo.InvariantCulture), Convert.ToString(candidate, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
      }
   }
}
