using AdjustmentsManager.Model.ActionItems;

namespace AdjustmentsManager.Model.Entries
{
   /// <summary>
   /// A row of several related values (e.g. user name, password and domain), held in a
   /// CombinedRegistryItem.
   /// </summary>
   internal class AdjustmentCombinedEntry : AdjustmentSimpleEntry
   {
      public AdjustmentCombinedEntry()
      {
         RegistryItem = new CombinedRegistryItem();
      }
   }
}
