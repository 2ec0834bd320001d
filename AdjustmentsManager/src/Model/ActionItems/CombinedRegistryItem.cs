using System.Collections.Generic;
using AdjustmentsManager.Model.Interface;

namespace AdjustmentsManager.Model.ActionItems
{
   /// <summary>
   /// Related registry values of one row, keyed by their position. Item 0 switches the row (e.g.
   /// AutoAdminLogon); the others hold its texts, written through Items[key].SetValue.
   /// </summary>
   internal class CombinedRegistryItem : IRegistryItem
   {
      public Dictionary<int, SimpleRegistryItem> Items { get; } = new Dictionary<int, SimpleRegistryItem>();

      public bool IsActivated()
      {
         return Items.TryGetValue(0, out SimpleRegistryItem item) && item.IsActivated();
      }

      public bool SetActivated(bool activated)
      {
         return Items.TryGetValue(0, out SimpleRegistryItem item) && item.SetActivated(activated);
      }
   }
}
