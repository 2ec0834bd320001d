using AdjustmentsManager.Model.ActionItems;

namespace AdjustmentsManager.Model.Entries
{
   /// <summary>
   /// A row whose one control writes several registry items, held in a MultiRegistryItem.
   /// </summary>
   internal class AdjustmentMultiEntry : AdjustmentSimpleEntry
   {
      public AdjustmentMultiEntry()
      {
         RegistryItem = new MultiRegistryItem();
      }
   }
}
