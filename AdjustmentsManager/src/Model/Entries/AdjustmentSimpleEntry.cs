using AbCommons.Helper;
using AdjustmentsManager.Model.Enum;
using AdjustmentsManager.Model.Interface;

namespace AdjustmentsManager.Model.Entries
{
   /// <summary>
   /// One row of the Adjustments screen. RegistryItem is read and switched by the row's control;
   /// ClickButton rows have none.
   /// </summary>
   internal class AdjustmentSimpleEntry
   {
      public string Description { get; set; }
      public InteractionBehaviour InteractionBehaviour { get; set; }
      public bool MustRestart { get; set; }
      /// <summary>
      /// Windows versions on which the row is not shown.
      /// </summary>
      public WindowsVersion[] InCompatibility { get; set; }
      public IRegistryItem RegistryItem { get; set; }
   }
}
