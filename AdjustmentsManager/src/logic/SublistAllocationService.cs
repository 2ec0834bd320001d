/*
 * Builds, for each top-level adjustment category, a list of named AdjustmentSubcategory objects
 * whose members come from an EntryAllocationService. Each Allocate method creates subcategories
 * with translated names, adds only those with a non-empty member list, and passes the list through
 * FilterEmptySubcategories. Callers therefore receive either a list with at least one subcategory
 * or null, never an empty list. The order in which subcategories are added is the order in the
 * returned list.
 */
using AbLanguage;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using AdjustmentsManager.Helpers;
using AdjustmentsManager.Model.Entries;
using System.Collections.Generic;
using System.Linq;

namespace AdjustmentsManager.logic
{
   internal class SublistAllocationService
   {
      private readonly EntryAllocationService _entryService;
      private readonly ILanguage _language;
      private readonly IAbLog _log;

      internal SublistAllocationService(ILanguage language, IAbLog log)
      {
         _language = language;
         _log = log;
         // The entry service is created here from the same language and log, so one entry service
         // belongs to each allocation service.
         _entryService = new EntryAllocationService(language, log);
      }

      // ------------------ PRIVATE METHODS ------------------

      private List<object> FilterEmptySubcategories(List<object> subCategories)
      {
         // OfType drops any item that is not an AdjustmentSubcategory, and a subcategory with null
         // Members is dropped too. The Allocate methods already skip null or empty member lists,
         // so in practice this step mostly turns an empty list into null.
         List<object> result = new List<object>();

         // Filter out subcategories without a member list
         foreach(AdjustmentSubcategory item in subCategories.OfType<AdjustmentSubcategory>())
            if(item.Members != null)
               result.Add(item);

         // If the result is empty, return null
         if(!result.Any())
            return null;

         return result;
      }

      // ------------------ INTERNAL METHODS ------------------
      internal List<object> AllocateVisualisationEntries()
      {
         // Subcategories are added in the order Desktop, Taskbar, Help, Others.
         List<object> result = new List<object>();

         // Name comes from the GetTranslation extension, which yields null when _language is not
         // the Language class.
         AdjustmentSubcategory Desktop = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.Desktop"),
            Members = _entryService.GetVisualisationEntries_Desktop()
         };
         // The comparison with true treats a null member list like an empty one. With null
         // Members, the expression is null == true, which is false, so the subcategory is skipped.
         if(Desktop.Members?.Any() == true)
            result.Add(Desktop);

         AdjustmentSubcategory Taskbar = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.Taskbar"),
            Members = _entryService.GetVisualisationEntries_Taskbar(),
         };
         if(Taskbar.Members?.Any() == true)
            result.Add(Taskbar);


         // The Help subcategory takes its members from the popup entries.
         AdjustmentSubcategory Help = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.Help"),
            Members = _entryService.GetVisualisationEntries_Popup(),
         };
         if(Help.Members?.Any() == true)
            result.Add(Help);


         AdjustmentSubcategory Other = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.Others"),
            Members = _entryService.GetVisualisationEntries_Others()
         };
         if(Other.Members?.Any() == true)
            result.Add(Other);

         // If all four subcategories were empty, the caller gets null rather than an empty list.
         return FilterEmptySubcategories(result);
      }

      internal List<object> AllocateStartmenuEntries()
      {
         List<object> result = new List<object>();

         // The start menu subcategory is filled from the explorer start menu getter of the entry
         // service.
         AdjustmentSubcategory Startmenu = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.Startmenu"),
            Members = _entryService.GetExplorerEntries_Startmenu()
         };
         if(Startmenu.Members?.Any() == true)
            result.Add(Startmenu);

         // This category has a single subcategory, so the result is either a one-element list or
         // null.
         return FilterEmptySubcategories(result);
      }

      internal List<object> AllocateExplorerEntries()
      {
         List<object> result = new List<object>();

         // Shortcuts are added before ContextMenu and keep that order in the result.
         AdjustmentSubcategory Shortcuts = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.Shortcuts"),
            Members = _entryService.GetExplorerEntries_Shortcut()
         };
         if(Shortcuts.Members?.Any() == true)
            result.Add(Shortcuts);

         AdjustmentSubcategory ContextMenu = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.ContextMenu"),
            Members = _entryService.GetExplorerEntries_ContextMenu()
         };
         if(ContextMenu.Members?.Any() == true)
            result.Add(ContextMenu);

         return FilterEmptySubcategories(result);
      }

      internal List<object> AllocateFileAndFolderEntries()
      {
         List<object> result = new List<object>();

         // The Files and Folders category combines general file and folder entries with the last
         // used documents entries.
         AdjustmentSubcategory FilesFolders = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.FilesFolders"),
            Members = _entryService.GetExplorerEntries_FileFolder()
         };
         if(FilesFolders.Members?.Any() == true)
            result.Add(FilesFolders);

         AdjustmentSubcategory LastUsedDocument = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.LastUsedDocuments"),
            Members = _entryService.GetExplorerEntries_Lastused()
         };
         // This subcategory is added only when the last used documents getter returned at least
         // one entry.
         if(LastUsedDocument.Members?.Any() == true)
            result.Add(LastUsedDocument);

         return FilterEmptySubcategories(result);
      }

      internal List<object> AllocateNetworkEntries()
      {
         List<object> result = new List<object>();

         // Network, Systemstart and OperatingSystem all use the same General translation key, so
         // each of their single subcategories shows the same name.
         AdjustmentSubcategory general = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.General"),
            Members = _entryService.GetNetworkEntries_General()
         };
         if(general.Members?.Any() == true)
            result.Add(general);

         return FilterEmptySubcategories(result);
      }

      internal List<object> AllocateSystemstartEntries()
      {
         List<object> result = new List<object>();

         // Members come from the system start getter, and an empty or null list makes the method
         // return null.
         AdjustmentSubcategory general = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.General"),
            Members = _entryService.GetSystemstartEntries_General()
         };
         if(general.Members?.Any() == true)
            result.Add(general);

         return FilterEmptySubcategories(result);
      }

      internal List<object> AllocateOperatingSystemEntries()
      {
         List<object> result = new List<object>();

         // Members come from the operating system getter. As with the other single-subcategory
         // methods, nothing is added when that list is empty, so the method returns null.
         AdjustmentSubcategory general = new AdjustmentSubcategory()
         {
            Name = _language.GetTranslation("AdjustmentsManager.Subcategory.General"),
            Members = _entryService.GetOperatingSystemEntries_General()
         };
         if(general.Members?.Any() == true)
            result.Add(general);

         return FilterEmptySubcategories(result);
      }
   }
}
