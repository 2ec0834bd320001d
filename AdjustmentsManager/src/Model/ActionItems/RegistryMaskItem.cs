using System;
using AdjustmentsManager.Model.Interface;
using Microsoft.Win32;

namespace AdjustmentsManager.Model.ActionItems
{
   /// <summary>
   /// One bit of the binary value HKCU\Control Panel\Desktop\UserPreferencesMask (bit n is bit
   /// n % 8 of byte n / 8). A set bit means on.
   /// </summary>
   internal class RegistryMaskItem : IRegistryItem
   {
      private const string DesktopKey = "Control Panel\\Desktop";
      private const string MaskValue = "UserPreferencesMask";

      private readonly int _bit;

      public RegistryMaskItem(int bit)
      {
         _bit = bit;
      }

      public bool IsActivated()
      {
         using (RegistryKey key = Registry.CurrentUser.OpenSubKey(DesktopKey))
         {
            return key?.GetValue(MaskValue) is byte[] mask && mask.Length > _bit / 8 && (mask[_bit / 8] & (1 << (_bit % 8))) != 0;
         }
      }

      /// <summary>
      /// Changes only this bit; the other bits keep their values.
      /// </summary>
      public bool SetActivated(bool activated)
      {
         using (RegistryKey key = Registry.CurrentUser.CreateSubKey(DesktopKey))
         {
            byte[] mask = key.GetValue(MaskValue) as byte[] ?? new byte[0];
            if (mask.Length <= _bit / 8)
               Array.Resize(ref mask, _bit / 8 + 1);

            if (activated)
               mask[_bit / 8] |= (byte)(1 << (_bit % 8));
            else
               mask[_bit / 8] &= (byte)~(1 << (_bit % 8));

            key.SetValue(MaskValue, mask, RegistryValueKind.Binary);
         }
         return true;
      }
   }
}
