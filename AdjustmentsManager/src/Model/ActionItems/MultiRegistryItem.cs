using System.Collections.Generic;
using System.Linq;
using AdjustmentsManager.Model.Interface;

namespace AdjustmentsManager.Model.ActionItems
{
   /// <summary>
   /// Several registry values switched, or given one text, together. It is on when all are on.
   /// </summary>
   internal class MultiRegistryItem : IRegistryItem
   {
      public List<SimpleRegistryItem> Entries { get; } = new List<SimpleRegistryItem>();

      public void AddEntry(SimpleRegistryItem entry)
      {
         Entries.Add(entry);
      }

      public bool IsActivated()
      {
         return Entries.Any() && Entries.All(e => e.IsActivated());
      }

      public bool SetActivated(bool activated)
      {
         bool result = Entries.Any();
         foreach (SimpleRegistryItem entry in Entries)
            result &= entry.SetActivated(activated);
         return result;
      }

      /// <summary>
      /// Writes the text of a text field into every value.
      /// </summary>
      public bool SetValue(object value)
      {
         bool result = Entries.Any();
         foreach (SimpleRegistryItem entry in Entries)
            result &= entry.SetValue(value);
         return result;
      }
   }
}
