using System.Collections.Generic;

namespace AdjustmentsManager.Model.Entries
{
   /// <summary>
   /// A named group of entries inside a category.
   /// </summary>
   internal class AdjustmentSubcategory
   {
      public string Name { get; set; }
      public List<object> Members { get; set; }
   }
}
