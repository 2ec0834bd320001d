/*
 * Builds localized category entries for the adjustments view. Each entry pairs a translated name
 * and description with a member list from SublistAllocationService. GetCategory picks one builder
 * per enum value, and each builder passes its entry through FilterEmptyCategories, which turns an
 * entry whose Members is null into null. GetAllCategories walks the enum values and keeps the
 * non-null results. Names are translated once in the constructor, while descriptions and member
 * lists are fetched again on every build call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using AdjustmentsManager.Model.Entries;
using AdjustmentsManager.Model.Enum;

namespace AdjustmentsManager.logic
{
    internal class CategoryDeliveryAgent
    {
        private readonly ILanguage _language;
        private readonly IAbLog _log;

        /// <summary>
        /// Display names are fixed as readonly strings at construction, unlike descriptions, which
        /// are translated each time a category is built.
        /// </summary>
        private readonly string CATEGORY_VISUALISATION;
        private readonly string CATEGORY_EXPLORER;
        private readonly string CATEGORY_OPERATINGSYSTEM;
        private readonly string CATEGORY_SYSTEMSTART;
        private readonly string CATEGORY_NETWORK;
        private readonly string CATEGORY_FILESFOLDERS;
        private readonly string CATEGORY_STARTMENU;

        /// <summary>
        /// Supplies the Members list for every category. It is created here with the same language
        /// and log instances this agent received.
        /// </summary>
        private readonly SublistAllocationService _sublistService;

        internal CategoryDeliveryAgent(ILanguage language, IAbLog log)
        {
            _language = language;
            _log = log;
            // The sublist service is created before the translations below, so its construction
            // does not depend on the name fields.
            _sublistService = new SublistAllocationService(language, log);

            CATEGORY_VISUALISATION = language.GetTranslation("AdjustmentsManager.Category.Visualisation");
            CATEGORY_EXPLORER = language.GetTranslation("AdjustmentsManager.Category.Explorer");
            CATEGORY_OPERATINGSYSTEM = language.GetTranslation("AdjustmentsManager.Category.OperatingSystem");
            CATEGORY_SYSTEMSTART = language.GetTranslation("AdjustmentsManager.Category.Systemstart");
            CATEGORY_NETWORK = language.GetTranslation("AdjustmentsManager.Category.Network");
            CATEGORY_FILESFOLDERS = language.GetTranslation("AdjustmentsManager.Category.FilesFolders");
            CATEGORY_STARTMENU = language.GetTranslation("AdjustmentsManager.Category.Startmenu");
        }

        /// <summary>
        /// Returns null in two cases: an enum value with no case here, or a builder whose member
        /// list came back null. Each call builds a fresh entry and reruns both allocation and
        /// translation.
        /// </summary>
        internal AdjustmentCategoryEntry GetCategory(AdjustmentCategory cat)
        {
            switch (cat)
            {
                case AdjustmentCategory.Visualisation:
                    return GetVisualisationCategory();

                case AdjustmentCategory.Startmenu:
                    return GetStartmenuCategory();

                case AdjustmentCategory.ExplorerOption:
                    return GetExplorerCategory();

                case AdjustmentCategory.OperatingSystem:
                    return GetOperatingSystemCategory();

                case AdjustmentCategory.FilesFolders:
                    return GetFileFoldersCategory();

                case AdjustmentCategory.Systemstart:
                    return GetSystemstartCategory();

                case AdjustmentCategory.Network:
                    return GetNetworkCategory();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only a null Members list counts as empty, so a list with zero elements still yields a
        /// category.
        /// </summary>
        private AdjustmentCategoryEntry FilterEmptyCategories(AdjustmentCategoryEntry category)
        {
            if (category.Members != null)
            {
                return category;
            }
            return null;
        }

        /// <summary>
        /// The result holds only non-null categories, so its length can be smaller than the number
        /// of enum values.
        /// </summary>
        internal List<AdjustmentCategoryEntry> GetAllCategories()
        {
            List<AdjustmentCategoryEntry> entries = new List<AdjustmentCategoryEntry>();
            // The list order follows the order that Enum.GetValues returns, which is the order of
            // the enum's underlying values.
            foreach (AdjustmentCategory cat in Enum.GetValues(typeof(AdjustmentCategory)).Cast<AdjustmentCategory>())
            {
                // GetCategory runs twice for each kept value, once for this test and once for the
                // add. The second call repeats the allocation and translation, and the object that
                // is stored comes from that second call.
                if (GetCategory(cat) != null)
                {
                    entries.Add(GetCategory(cat));
                }
            }
            return entries;
        }

        /// <summary>
        /// Each builder below follows the same pattern: the stored name, a per-call description
        /// lookup, and a member allocation, then the null filter.
        /// </summary>
        private AdjustmentCategoryEntry GetVisualisationCategory()
        {
            AdjustmentCategoryEntry entry = new AdjustmentCategoryEntry
            {
                Name = CATEGORY_VISUALISATION,
                Description = _language.GetTranslation("AdjustmentsManager.Category.Description.Visualisation"),
                Members = _sublistService.AllocateVisualisationEntries()
            };
            // Yields null when AllocateVisualisationEntries returned null, so this category drops
            // out of GetAllCategories.
            return FilterEmptyCategories(entry);
        }

        /// <summary>
        /// The translation key suffix matches the one used for the name in the constructor, here
        /// Startmenu.
        /// </summary>
        private AdjustmentCategoryEntry GetStartmenuCategory()
        {
            AdjustmentCategoryEntry entry = new AdjustmentCategoryEntry
            {
                Name = CATEGORY_STARTMENU,
                Description = _language.GetTranslation("AdjustmentsManager.Category.Description.Startmenu"),
                Members = _sublistService.AllocateStartmenuEntries()
            };
            return FilterEmptyCategories(entry);
        }

        private AdjustmentCategoryEntry GetExplorerCategory()
        {
            AdjustmentCategoryEntry entry = new AdjustmentCategoryEntry
            {
                Name = CATEGORY_EXPLORER,
                Description = _language.GetTranslation("AdjustmentsManager.Category.Description.Explorer"),
                Members = _sublistService.AllocateExplorerEntries()
            };
            return FilterEmptyCategories(entry);
        }

        /// <summary>
        /// The builder is named FileFolders, while the name field and the translation key use
        /// FilesFolders.
        /// </summary>
        private AdjustmentCategoryEntry GetFileFoldersCategory()
        {
            AdjustmentCategoryEntry entry = new AdjustmentCategoryEntry
            {
                Name = CATEGORY_FILESFOLDERS,
                Description = _language.GetTranslation("AdjustmentsManager.Category.Description.FilesFolders"),
                Members = _sublistService.AllocateFileAndFolderEntries()
            };
            return FilterEmptyCategories(entry);
        }

        /// <summary>
        /// The members come from AllocateNetworkEntries, and a null result removes this category
        /// from the list.
        /// </summary>
        private AdjustmentCategoryEntry GetNetworkCategory()
        {
            AdjustmentCategoryEntry entry = new AdjustmentCategoryEntry
            {
                Name = CATEGORY_NETWORK,
                Description = _language.GetTranslation("AdjustmentsManager.Category.Description.Network"),
                Members = _sublistService.AllocateNetworkEntries()
            };
            return FilterEmptyCategories(entry);
        }

        private AdjustmentCategoryEntry GetSystemstartCategory()
        {
            AdjustmentCategoryEntry entry = new AdjustmentCategoryEntry
            {
                Name = CATEGORY_SYSTEMSTART,
                Description = _language.GetTranslation("AdjustmentsManager.Category.Description.Systemstart"),
                Members = _sublistService.AllocateSystemstartEntries()
            };
            return FilterEmptyCategories(entry);
        }

        /// <summary>
        /// This is the last builder, and it shows the same null-members rule as the others.
        /// </summary>
        private AdjustmentCategoryEntry GetOperatingSystemCategory()
        {
            AdjustmentCategoryEntry entry = new AdjustmentCategoryEntry
            {
                Name = CATEGORY_OPERATINGSYSTEM,
                Description = _language.GetTranslation("AdjustmentsManager.Category.Description.OperatingSystem"),
                Members = _sublistService.AllocateOperatingSystemEntries()
            };
            return FilterEmptyCategories(entry);
        }
    }
}
