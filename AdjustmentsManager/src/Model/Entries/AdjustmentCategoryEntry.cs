using System.Collections.Generic;
using AdjustmentsManager.Model.Interface;

namespace AdjustmentsManager.Model.Entries
{
   /// <summary>
   /// A top-level category; Members holds its AdjustmentSubcategory items.
   /// </summary>
   internal class AdjustmentCategoryEntry : IAdjustmentCategory
   {
      public string Name { get; set; }
      public string Description { get; set; }
      public List<object> Members { get; set; }
   }
}
