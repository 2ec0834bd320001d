using System.Collections.Generic;

namespace AdjustmentsManager.Model.Interface
{
   /// <summary>
   /// Interface for adjustment category, provides the properties expected in a category IVisualEntrie list entry
   /// </summary>
   public interface IAdjustmentCategory
   {
      /// <summary>
      /// Members holds untyped entries, so consumers must check types when reading them.
      /// </summary>
      string Name           { get; set; }
      string Description    { get; set; }
      List<object> Members { get; set; }
   }
}
