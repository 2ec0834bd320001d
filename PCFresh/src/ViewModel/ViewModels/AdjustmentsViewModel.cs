using System.Collections.Generic;
using System.Linq;
using AbCommons.ViewModels;
using AdjustmentsManager.logic;
using AdjustmentsManager.Model.Entries;
using AdjustmentsManager.Model.Interface;
using MinoDor;
using PCFresh.ViewModel.ViewModels.Controls;

namespace PCFresh.ViewModel.ViewModels
{
    /// <summary>
    /// The Adjustments screen: the catalogue of Windows adjustments by category and subcategory. Each entry of a
    /// subcategory is shown through an <see cref="AdjustmentEntryViewModel"/>, which reads and switches its state.
    /// </summary>
    public class AdjustmentsViewModel : BaseViewModel
    {
        public AdjustmentsViewModel()
        {
            List<AdjustmentCategoryEntry> categories = new CategoryDeliveryAgent(AbstractApplication.Language, AbstractApplication.Log).GetAllCategories();

            // The catalogue is built fresh for this screen, so its subcategories take the row view models in place
            // of their entries.
            foreach (AdjustmentSubcategory subcategory in categories.SelectMany(c => c.Members.OfType<AdjustmentSubcategory>()))
            {
                subcategory.Members = subcategory.Members.Select(e => (object)new AdjustmentEntryViewModel((AdjustmentSimpleEntry)e)).ToList();
            }

            Categories = categories.Cast<IAdjustmentCategory>().ToList();
        }

        /// <summary>
        /// The categories; their Members are subcategories with a Name and Members of <see cref="AdjustmentEntryViewModel"/>.
        /// </summary>
        public List<IAdjustmentCategory> Categories { get; }
    }
}
