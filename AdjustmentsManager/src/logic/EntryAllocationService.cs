/*
 * Builds the settings entries that the adjustments screens work with. Each entry pairs a
 * translated description and an interaction kind (checkmark, combo box, text field or button) with
 * the registry location or locations it reads and writes. Each factory method builds one fresh
 * entry per call and chooses the hive, value kind, key path, value name and candidate values. The
 * grouped getters collect several factories into a list and pass it through
 * FilterEntryForOSIncompatibility, which removes the entries marked as incompatible with the
 * running Windows version. The only shared state is the language service and the logger given at
 * construction, and no entry is cached between calls.
 */
using AbCommons.Helper;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using AdjustmentsManager.Model.ActionItems;
using AdjustmentsManager.Model.Entries;
using AdjustmentsManager.Model.Enum;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;

namespace AdjustmentsManager.logic
{
    partial class EntryAllocationService
    {
        /// <summary>
        /// This is read-only after construction and is used only through GetTranslation, with
        /// dotted keys such as "AdjustmentsManager.Category.Network.TimeSync".
        /// </summary>
        private readonly ILanguage _language;
        /// <summary>
        /// This logger is passed into every SimpleRegistryItem created here. The RegistryMaskItem
        /// entries are built from a number alone and do not receive it.
        /// </summary>
        private readonly IAbLog _log;
        /// <summary>
        /// Both dependencies are stored as given. Every registry item built below receives _log,
        /// and every description is resolved through _language when the entry is created.
        /// </summary>
        public EntryAllocationService(ILanguage language, IAbLog log)
        {
            // Neither argument is checked for null. A null language is only noticed when a factory
            // calls GetTranslation on it, which throws a NullReferenceException.
            _language = language;
            _log = log;
        }

        /// <summary>
        /// Keeps only the entries whose InCompatibility list does not contain the running Windows
        /// version. An entry with a null InCompatibility is dropped as well, so every entry built
        /// here sets at least an empty array to stay visible. Elements of any type other than the
        /// three entry kinds checked below are silently dropped. The input order is kept.
        /// </summary>
        private List<object> FilterEntryForOSIncompatibility(List<object> entryList)
        {
            // A new list is built so that the caller's list is never modified.
            List<object> compatibleElements = new List<object>();

            // Take an entry with InCompatibility { Version_Win11_Home, Version_Win10 }. If
            // WindowsVersionHelper.Version is Version_Win10, Contains returns true and the entry
            // is skipped. On any other version Contains returns false and the entry is kept. An
            // empty array contains nothing, so such an entry is kept on every version.
            foreach (object element in entryList)
            {
                // The three branches differ only in the type they test for, and each reads the
                // InCompatibility of its own type. A new entry kind therefore needs its own branch
                // here before any group that contains it can return it.
                if (element is AdjustmentSimpleEntry simpleEntry)
                {
                    // Both conditions must hold. A null list means "exclude", not "compatible
                    // everywhere".
                    if (simpleEntry.InCompatibility != null && !simpleEntry.InCompatibility.Contains(WindowsVersionHelper.Version))
                        compatibleElements.Add(element);
                }
                else if (element is AdjustmentMultiEntry multiEntry)
                {
                    // This uses the same rule as the simple entries: a null InCompatibility list
                    // hides the entry.
                    if (multiEntry.InCompatibility != null && !multiEntry.InCompatibility.Contains(WindowsVersionHelper.Version))
                        compatibleElements.Add(element);
                }
                else if (element is AdjustmentCombinedEntry combinedEntry)
                {
                    // This uses the same rule again for combined entries.
                    if (combinedEntry.InCompatibility != null && !combinedEntry.InCompatibility.Contains(WindowsVersionHelper.Version))
                        compatibleElements.Add(element);
                }
            }

            // Returns null rather than an empty list when nothing survives the filter, so every
            // caller of the grouped getters has to handle null. An empty input list also yields
            // null.
            return compatibleElements.Any() ? compatibleElements : null;
        }

        #region visualisation
        /// <summary>
        /// Both entries here carry an empty InCompatibility, so this group always returns two
        /// elements in this order and never returns null.
        /// </summary>
        internal List<object> GetVisualisationEntries_Desktop()
        {
            List<object> entryList = new List<object>()
            {
                GetShowWinVersionEntry(),
                GetIgnoreRecycleBinEntry()
            };

            // Each grouped getter builds fresh entry objects on every call, then passes them
            // through the version filter. Adding an entry to a group only requires adding its
            // factory call to the list.
            return FilterEntryForOSIncompatibility(entryList);
        }
        /// <summary>
        /// The value list for a SimpleRegistryItem appears to hold the candidate values the option
        /// can write. For two-state checkmarks, the position of 0 and 1 in the list is significant,
        /// so swapping them inverts the option.
        /// </summary>
        public AdjustmentSimpleEntry GetShowWinVersionEntry()
        {
            // This is a per-user DWord under Control Panel\Desktop with the usual two-state
            // candidate list { 0, 1 }. MustRestart is false, so no restart is flagged for it.
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Visualisation.WinVersionDesktop"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Control Panel\\Desktop", "PaintDesktopVersion", new List<object>() { 0, 1 }, _log)
            };

            // Every factory returns a newly allocated entry. Two calls give two independent
            // objects, and changing one does not affect the other.
            return result;
        }
        /// <summary>
        /// The translation key lies under the Explorer category, although the desktop group returns
        /// this entry. The value goes to the per-user Policies\Explorer key as a DWord with the
        /// candidates { 0, 1 }.
        /// </summary>
        public AdjustmentSimpleEntry GetIgnoreRecycleBinEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.DeleteImmediatly"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", "NoRecycleFiles", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// The five factory calls fix the order of the returned list. The filter keeps that order
        /// and only removes elements, so the result holds at most five entries or is null.
        /// </summary>
        internal List<object> GetVisualisationEntries_Popup()
        {
            List<object> entryList = new List<object>()
            {
                GetNotificationBalloonEntry(),
                GetTitlebarQuickInfoEntry(),
                GetQuickInfoAnimationEntry(),
                GetFadingNotificationBalloonEntry(),
                GetDesktopQuickInfoEntry()
            };

            return FilterEntryForOSIncompatibility(entryList);
        }
        /// <summary>
        /// This entry is built from a RegistryMaskItem with the number 7 and no logger. Unlike the
        /// SimpleRegistryItem entries, it names no hive, key or value here, and MustRestart keeps
        /// its default.
        /// </summary>
        public AdjustmentSimpleEntry GetTitlebarQuickInfoEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Visualisation.QuickInfoTitlebar"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new RegistryMaskItem(7)
            };

            return result;
        }
        /// <summary>
        /// This is built the same way as the titlebar entry, but passes 11 to the mask item. The
        /// mask entries in this class each use their own number: 7, 11, 12 and 15.
        /// </summary>
        public AdjustmentSimpleEntry GetQuickInfoAnimationEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Visualisation.QuickInfoAnimations"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new RegistryMaskItem(11)
            };

            return result;
        }
        /// <summary>
        /// This passes 12 to the mask item. Like the other mask entries, it gets no logger and
        /// leaves MustRestart unset.
        /// </summary>
        public AdjustmentSimpleEntry GetFadingNotificationBalloonEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Visualisation.BalloonsFadingEffects"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new RegistryMaskItem(12)
            };

            return result;
        }
        /// <summary>
        /// Unlike its mask-based neighbours in the popup group, this entry writes a named DWord,
        /// ShowInfoTip, under the per-user Explorer\Advanced key.
        /// </summary>
        public AdjustmentSimpleEntry GetDesktopQuickInfoEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Visualisation.QuickInfoDesktopFiles"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "ShowInfoTip", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This is not part of any grouped list in this class, so it only appears where it is
        /// requested directly.
        /// </summary>
        public AdjustmentSimpleEntry GetThumbnailEntry()
        {
            // The value lives under a per-user Policies path rather than Explorer\Advanced.
            // MustRestart is not set, so the entry keeps the default of its type.
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Visualisation.Thumbnails"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Policies\\Microsoft\\Windows\\Explorer", "DisableThumbsDBOnNetworkFolders", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// The list order is small icons, then lock, then grouping, which differs from the order of
        /// the factories below. The caller receives the list order. Each of the three entries has
        /// an empty InCompatibility, so all three are always returned.
        /// </summary>
        internal List<object> GetVisualisationEntries_Taskbar()
        {
            List<object> entryList = new List<object>()
            {
                GetSmallTaskbarIconsEntry(),
                GetLockTaskbarEntry(),
                GetGroupTaskbarElementsEntry()
            };

            return FilterEntryForOSIncompatibility(entryList);
        }
        /// <summary>
        /// This is a ComboBox rather than a checkmark, so it carries three candidates { 0, 1, 2 }
        /// where the taskbar checkmark entries carry two.
        /// </summary>
        public AdjustmentSimpleEntry GetGroupTaskbarElementsEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Visualisation.GroupTaskbar"),
                InteractionBehaviour = InteractionBehaviour.ComboBox,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "TaskbarGlomLevel", new List<object>() { 0, 1, 2 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This is a two-state per-user DWord named TaskbarSmallIcons under Explorer\Advanced, with
        /// MustRestart explicitly false.
        /// </summary>
        public AdjustmentSimpleEntry GetSmallTaskbarIconsEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Visualisation.SmallIcons"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "TaskbarSmallIcons", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This writes TaskbarSizeMove in the same per-user key as the other two taskbar entries,
        /// with the candidates 0 and 1.
        /// </summary>
        public AdjustmentSimpleEntry GetLockTaskbarEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Visualisation.LockTaskbar"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "TaskbarSizeMove", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// The single entry here is built inline rather than through a factory, so it cannot be
        /// requested on its own. Its InCompatibility is empty, so the group always returns a
        /// one-element list.
        /// </summary>
        internal List<object> GetVisualisationEntries_Others()
        {
            List<object> entryList = new List<object>()
            {
                   new AdjustmentSimpleEntry()
                   {
                       // This ClickButton entry sets no RegistryItem and no MustRestart, so both
                       // keep the defaults of AdjustmentSimpleEntry.
                       Description = _language.GetTranslation("AdjustmentsManager.Category.Visualisation.ScreenFontType"),
                       InteractionBehaviour = InteractionBehaviour.ClickButton,
                       InCompatibility = new WindowsVersion[0],
                   },
            };

            return FilterEntryForOSIncompatibility(entryList);
        }
        #endregion

        #region explorer
        /// <summary>
        /// This returns at most two entries, in the order prefix then arrow.
        /// </summary>
        internal List<object> GetExplorerEntries_Shortcut()
        {
            List<object> entryList = new List<object>()
            {
                GetRemoveShortcutPrefixEntry(),
                GetRemoveShortcutArrowEntry()
            };

            return FilterEntryForOSIncompatibility(entryList);
        }
        public AdjustmentSimpleEntry GetRemoveShortcutPrefixEntry()
        {
            // MustRestart is true here. The initializer leaves out InCompatibility and
            // RegistryItem, and both are assigned further down before the entry is returned.
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                MustRestart = true,
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.ShortcutToPrefix"),
                InteractionBehaviour = InteractionBehaviour.Checkmark
            };

            // The byte contents are written verbatim to a binary value, so any change must keep
            // the same length and order.
            byte[] noPrefix = new byte[] { 0, 0, 0, 0 };
            // Both arrays are local and allocated on every call, so entries from separate calls
            // never share a byte array.
            byte[] defaultValue = new byte[] { 0x1E, 0, 0, 0 };
            // This assignment keeps the entry visible. Without it, InCompatibility keeps the
            // default of the type, and if that default is null the filter drops the entry from the
            // shortcut group.
            result.InCompatibility = new WindowsVersion[0];
            // The list order is default first, then no prefix, matching the order of 0 then 1 used
            // by the other checkmark entries. Both arrays must be exactly four bytes because they
            // are written as RegistryValueKind.Binary.
            result.RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.Binary, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer", "link", new List<object>() { defaultValue, noPrefix }, _log);

            return result;
        }
        /// <summary>
        /// The first element is an AdjustmentMultiEntry and the rest are simple entries. The filter
        /// accepts both kinds, so the mix does not change which elements can survive.
        /// </summary>
        internal List<object> GetExplorerEntries_ContextMenu()
        {
            List<object> entryList = new List<object>()
            {
                GetShowDecryptEntry(),
                GetShowCopyEntry(),
                GetShowSendToEntry(),
                GetShowNewEntry(),
                GetAdvertisementEntry()
            };

            return FilterEntryForOSIncompatibility(entryList);
        }
        /// <summary>
        /// This is a machine-wide String value with a null value name under the directory
        /// background handler key. The candidates are the string "0" and a fixed class identifier
        /// string, so both are strings and match RegistryValueKind.String.
        /// </summary>
        public AdjustmentSimpleEntry GetShowNewEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.ShowNew"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.String, "SOFTWARE\\Classes\\Directory\\Background\\shellex\\ContextMenuHandlers\\New", null, new List<object>() { "0", "{D969A300-E7FF-11D0-A93B-00A0C90F2719}" }, _log)
            };

            return result;
        }
        /// <summary>
        /// This has the same shape as the New entry but uses the ClassesRoot hive under
        /// AllFilesystemObjects. Its own class identifier string is the second candidate.
        /// </summary>
        public AdjustmentSimpleEntry GetShowSendToEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.ShowSend"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,             
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.ClassesRoot, RegistryValueKind.String, "AllFilesystemObjects\\shellex\\ContextMenuHandlers\\SendTo", null, new List<object>() { "0", "{7BA4C740-9E81-11CF-99D3-00AA004AE837}" }, _log)
            };

            return result;
        }
        /// <summary>
        /// This matches the SendTo entry in form. It differs only in the key (CopyTo) and the class
        /// identifier string.
        /// </summary>
        public AdjustmentSimpleEntry GetShowCopyEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.ShowCopy"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.ClassesRoot, RegistryValueKind.String, "AllFilesystemObjects\\shellex\\ContextMenuHandlers\\CopyTo", null, new List<object>() { "0", "{C2FBB630-2971-11d1-A18C-00C04FD75D13}" }, _log)
            };

            return result;
        }
        public AdjustmentMultiEntry GetShowDecryptEntry()
        {
            // A multi entry applies one checkmark to several registry items at once. RegistryItem
            // is assumed to already be a MultiRegistryItem after construction, so the casts below
            // would throw if AdjustmentMultiEntry created a different item type.
            AdjustmentMultiEntry result = new AdjustmentMultiEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.ShowEncryptDecrypt"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                InCompatibility = new WindowsVersion[0],
                MustRestart = false
            };

            // The same value name is written in both the LocalMachine and CurrentUser hives, so
            // that the machine-wide and per-user settings stay in step.
            var machineItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.DWord, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "EncryptionContextMenu", new List<object>() { 0, 1 }, _log);
            // This item differs from machineItem only in the hive, and both get the same _log
            // instance. machineItem is added to Entries first, so it comes before userItem in the
            // list.
            var userItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "EncryptionContextMenu", new List<object>() { 0, 1 }, _log);

            (result.RegistryItem as MultiRegistryItem).Entries.Add(machineItem);
            (result.RegistryItem as MultiRegistryItem).Entries.Add(userItem);

            return result;
        }
        /// <summary>
        /// All nine factories below set InCompatibility, and only GetFolderSortEntry lists any
        /// versions. On Version_Win10 or Version_Win11_Home the result has eight entries, with the
        /// sorting entry removed. On any other version it has all nine, so this group never returns
        /// null.
        /// </summary>
        internal List<object> GetExplorerEntries_FileFolder()
        {
            List<object> entryList = new List<object>()
            {
                GetFolderProcessEntry(),
                GetShowDecryptedElementsEntry(),
                GetWebsearchEntry(),
                GetHiddenFileExtensionEntry(),
                GetHiddenSystemfilesEntry(),
                GetSelectionRectangleEntry(),
                GetHiddenFilesEntry(),
                GetFolderSortEntry(),
                GetFilesWithoutExtensionEntry()
            };

            return FilterEntryForOSIncompatibility(entryList);
        }
        /// <summary>
        /// This ComboBox uses ClassesRoot with the key path ".\shell\open\command" and an
        /// empty-string value name, where the context menu entries pass null. The candidates are
        /// the string "0" and a command line ending in %1.
        /// </summary>
        public AdjustmentSimpleEntry GetFilesWithoutExtensionEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.FileFolder.BehaviourWithoutExtension"),
                InteractionBehaviour = InteractionBehaviour.ComboBox,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.ClassesRoot, RegistryValueKind.String, ".\\shell\\open\\command", "", new List<object>() { "0", "notepad.exe %1" }, _log)
            };

            return result;
        }
        /// <summary>
        /// This is the only entry in the file and folder group that lists versions, so the filter
        /// drops it on Version_Win11_Home and Version_Win10. It is a ComboBox with just the two
        /// candidates { 0, 1 } in the machine-wide Policies\Explorer key.
        /// </summary>
        public AdjustmentSimpleEntry GetFolderSortEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.FileFolder.SortingFiles"),
                InteractionBehaviour = InteractionBehaviour.ComboBox,
                MustRestart = false,
                InCompatibility = new WindowsVersion[] { WindowsVersion.Version_Win11_Home, WindowsVersion.Version_Win10 },
                RegistryItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.DWord, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", "NoStrCmpLogical", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This is the per-user DWord SeparateProcess with two candidates and MustRestart false.
        /// </summary>
        public AdjustmentSimpleEntry GetFolderProcessEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.FileFolder.FolderAsProcess"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "SeparateProcess", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This is the per-user DWord ShowCompColor under Explorer\Advanced, two-state like its
        /// neighbours.
        /// </summary>
        public AdjustmentSimpleEntry GetShowDecryptedElementsEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.FileFolder.FontForDecrypted"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "ShowCompColor", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This goes to the machine-wide Policies\Explorer key, the same key as the folder sorting
        /// entry, under the value name NoInternetOpenWith.
        /// </summary>
        public AdjustmentSimpleEntry GetWebsearchEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.FileFolder.DisableWebsearch"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.DWord, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", "NoInternetOpenWith", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// The candidate list is { 1, 0 }, the reverse of most entries here, so the first position
        /// holds 1 and the second holds 0.
        /// </summary>
        public AdjustmentSimpleEntry GetHiddenFileExtensionEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.FileFolder.ShowFileExtensions"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "HideFileExt", new List<object>() { 1, 0 }, _log)
            };

            return result;
        }
        /// <summary>
        /// ShowSuperHidden uses the usual { 0, 1 } order, unlike the hidden-files entry below.
        /// </summary>
        public AdjustmentSimpleEntry GetHiddenSystemfilesEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.FileFolder.ShowHiddenSystemfiles"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "ShowSuperHidden", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This is the per-user DWord ListviewAlphaSelect with the two candidates 0 and 1.
        /// </summary>
        public AdjustmentSimpleEntry GetSelectionRectangleEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.FileFolder.ShowRectangle"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "ListviewAlphaSelect", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// The candidates are { 2, 1 }, so neither position holds 0: the first holds 2 and the
        /// second holds 1.
        /// </summary>
        public AdjustmentSimpleEntry GetHiddenFilesEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.FileFolder.ShowHiddenFiles"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Hidden", new List<object>() { 2, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// Eleven entries are appended one by one, each built inline with an empty InCompatibility,
        /// so this group always returns all eleven in insertion order. None of them sets
        /// MustRestart.
        /// </summary>
        internal List<object> GetExplorerEntries_Startmenu()
        {
            List<object> entryList = new List<object>();
            // This is the only mask entry outside the popup group. It is built from the number 15
            // with no logger.
            entryList.Add(
                new AdjustmentSimpleEntry()
                {
                    Description = _language.GetTranslation("AdjustmentsManager.Category.Startmenu.DisableDragDrop"),
                    InteractionBehaviour = InteractionBehaviour.Checkmark,
                    RegistryItem = new RegistryMaskItem(15),
                    InCompatibility = new WindowsVersion[0],
                });
            // This entry and the nine after it share the per-user Explorer\Advanced key. They
            // differ only in the value name and the translation key, and each has the candidates {
            // 0, 1 }.
            entryList.Add(
                new AdjustmentSimpleEntry()
                {
                    Description = _language.GetTranslation("AdjustmentsManager.Category.Startmenu.BigIcons"),
                    InteractionBehaviour = InteractionBehaviour.Checkmark,
                    InCompatibility = new WindowsVersion[0],
                    RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_LargeMFUIcons", new List<object>() { 0, 1 }, _log)
                });
            entryList.Add(
                new AdjustmentSimpleEntry()
                {
                    Description = _language.GetTranslation("AdjustmentsManager.Category.Startmenu.ShowRunCommand"),
                    InteractionBehaviour = InteractionBehaviour.Checkmark,
                    InCompatibility = new WindowsVersion[0],
                    RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_ShowRun", new List<object>() { 0, 1 }, _log)
                });
            entryList.Add(
                new AdjustmentSimpleEntry()
                {
                    Description = _language.GetTranslation("AdjustmentsManager.Category.Startmenu.ShowMyComputer"),
                    InteractionBehaviour = InteractionBehaviour.Checkmark,
                    InCompatibility = new WindowsVersion[0],
                    RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_ShowMyComputer", new List<object>() { 0, 1 }, _log)
                });
            entryList.Add(
                new AdjustmentSimpleEntry()
                {
                    Description = _language.GetTranslation("AdjustmentsManager.Category.Startmenu.ShowMyDocuments"),
                    InteractionBehaviour = InteractionBehaviour.Checkmark,
                    InCompatibility = new WindowsVersion[0],
                    RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_ShowMyDocs", new List<object>() { 0, 1 }, _log)
                });
            entryList.Add(
                new AdjustmentSimpleEntry()
                {
                    Description = _language.GetTranslation("AdjustmentsManager.Category.Startmenu.ShowDownloads"),
                    InteractionBehaviour = InteractionBehaviour.Checkmark,
                    InCompatibility = new WindowsVersion[0],
                    RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_ShowDownloads", new List<object>() { 0, 1 }, _log)
                });
            entryList.Add(
                new AdjustmentSimpleEntry()
                {
                    Description = _language.GetTranslation("AdjustmentsManager.Category.Startmenu.ShowMyPictures"),
                    InteractionBehaviour = InteractionBehaviour.Checkmark,
                    InCompatibility = new WindowsVersion[0],
                    RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_ShowMyPics", new List<object>() { 0, 1 }, _log)
                });
            entryList.Add(
                new AdjustmentSimpleEntry()
                {
                    Description = _language.GetTranslation("AdjustmentsManager.Category.Startmenu.ShowMyVideos"),
                    InteractionBehaviour = InteractionBehaviour.Checkmark,
                    InCompatibility = new WindowsVersion[0],
                    RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_ShowVideos", new List<object>() { 0, 1 }, _log)
                });
            entryList.Add(
               new AdjustmentSimpleEntry()
               {
                   Description = _language.GetTranslation("AdjustmentsManager.Category.Startmenu.ShowMyGames"),
                   InteractionBehaviour = InteractionBehaviour.Checkmark,
                   InCompatibility = new WindowsVersion[0],
                   RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_ShowMyGames", new List<object>() { 0, 1 }, _log)
               });
            entryList.Add(
                new AdjustmentSimpleEntry()
                {
                    Description = _language.GetTranslation("AdjustmentsManager.Category.Startmenu.ShowNetworkfolder"),
                    InteractionBehaviour = InteractionBehaviour.Checkmark,
                    InCompatibility = new WindowsVersion[0],
                    RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_ShowNetPlaces", new List<object>() { 0, 1 }, _log)
                });
            // This is the last entry appended, so it is the last element of the returned list.
            entryList.Add(
                new AdjustmentSimpleEntry()
                {
                    Description = _language.GetTranslation("AdjustmentsManager.Category.Startmenu.ShowHomegroup"),
                    InteractionBehaviour = InteractionBehaviour.Checkmark,
                    InCompatibility = new WindowsVersion[0],
                    RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_ShowHomegroup", new List<object>() { 0, 1 }, _log)
                });

            return FilterEntryForOSIncompatibility(entryList);
        }
        #endregion

        #region lastused
        /// <summary>
        /// All four factories below use an empty InCompatibility. The group therefore always
        /// returns four entries, in the order save, show, frequently used programs, delete.
        /// </summary>
        internal List<object> GetExplorerEntries_Lastused()
        {
            List<object> entryList = new List<object>()
            {
                GetSaveLastDocumentsEntry(),
                GetShowLastDocumentsEntry(),
                GetActivateOftenUsedAppsEntry(),
                GetDeleteUsedDocsEntry()
            };

            return FilterEntryForOSIncompatibility(entryList);
        }
        /// <summary>
        /// Start_TrackProgs lives in the same per-user Explorer\Advanced key as the start menu
        /// entries, but this group returns it with the recently used settings.
        /// </summary>
        public AdjustmentSimpleEntry GetActivateOftenUsedAppsEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.FrequentlyUsedPrograms"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_TrackProgs", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This ClickButton entry sets neither a RegistryItem nor MustRestart, so both keep the
        /// defaults of AdjustmentSimpleEntry.
        /// </summary>
        public AdjustmentSimpleEntry GetDeleteUsedDocsEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                InCompatibility = new WindowsVersion[0],
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.DeleteLastDocuments"),
                InteractionBehaviour = InteractionBehaviour.ClickButton
            };

            return result;
        }
        /// <summary>
        /// This is Start_ShowRecentDocs, a two-state per-user DWord with MustRestart false.
        /// </summary>
        public AdjustmentSimpleEntry GetShowLastDocumentsEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.ShowLastDocumentsStartmenu"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_ShowRecentDocs", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This is Start_TrackDocs, the first entry of the recently used group, with the usual
        /// candidates 0 and 1.
        /// </summary>
        public AdjustmentSimpleEntry GetSaveLastDocumentsEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.SaveLastDocuments"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_TrackDocs", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        #endregion

        #region network
        /// <summary>
        /// Every entry here writes under the machine-wide SYSTEM\CurrentControlSet\services tree.
        /// All three have an empty InCompatibility, so the list always has three entries.
        /// </summary>
        internal List<object> GetNetworkEntries_General()
        {
            List<object> entryList = new List<object>()
            {
                GetNetworkVisibilityEntry(),
                GetAdminFileSharingEntry(),
                GetTimeSyncEntry()
            };

            return FilterEntryForOSIncompatibility(entryList);
        }
        /// <summary>
        /// MustRestart is true, so the change is flagged as needing a restart. The value name
        /// Hidden matches the hidden-files entry, but the hive and key differ: this one is under
        /// the LanmanServer parameters.
        /// </summary>
        public AdjustmentSimpleEntry GetNetworkVisibilityEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Network.NetworkVisibility"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = true,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.DWord, "SYSTEM\\CurrentControlSet\\services\\LanmanServer\\Parameters", "Hidden", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This shares the LanmanServer parameters key with the visibility entry and also sets
        /// MustRestart to true. The value is AutoShareWks.
        /// </summary>
        public AdjustmentSimpleEntry GetAdminFileSharingEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Network.FileSharing"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = true,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.String, "SYSTEM\\CurrentControlSet\\services\\LanmanServer\\Parameters", "AutoShareWks", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// Its candidates are the words "NTP" and "NoSync" rather than numbers, and MustRestart is
        /// false.
        /// </summary>
        public AdjustmentSimpleEntry GetTimeSyncEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Network.TimeSync"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.String, "SYSTEM\\CurrentControlSet\\services\\W32Time\\Parameters", "Type", new List<object>() { "NTP", "NoSync" }, _log)
            };

            return result;
        }
        #endregion

        #region systemstart
        /// <summary>
        /// The order of these four factory calls is the order the entries are shown in.
        /// </summary>
        internal List<object> GetSystemstartEntries_General()
        {
            // This group covers all three entry kinds: one simple, two combined and one multi. All
            // four have an empty InCompatibility, so the filter returns four elements.
            List<object> entryList = new List<object>()
            {
                GetDetailedSystemStartEntry(),
                GetAutoLoginEntry(),
                GetStartMessageEntry(),
                GetTimelimitEntry()
            };

            return FilterEntryForOSIncompatibility(entryList);
        }
        /// <summary>
        /// MustRestart is true. The value is the DWord verbosestatus in the machine-wide
        /// Policies\System key, the same key that holds the start message values.
        /// </summary>
        public AdjustmentSimpleEntry GetDetailedSystemStartEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Systemstart.DetailedStart"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = true,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.DWord, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", "verbosestatus", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        public AdjustmentMultiEntry GetTimelimitEntry()
        {
            // This is a Textfield entry, so the value comes from user input. That is why the
            // registry items get empty candidate lists.
            AdjustmentMultiEntry result = new AdjustmentMultiEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Systemstart.TimeLimit"),
                InteractionBehaviour = InteractionBehaviour.Textfield,
                MustRestart = true,
                InCompatibility = new WindowsVersion[0]
            };

            // The same value is written under CurrentControlSet and ControlSet001. Both items
            // receive whatever the text field holds.
            var currentControlSetItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.DWord, "SYSTEM\\CurrentControlSet\\Control\\Session Manager", "AutoChkTimeout", new List<object>(), _log);
            // This item uses an explicit control set path alongside the current one, not in place
            // of it.
            var controlSet001Item = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.DWord, "SYSTEM\\ControlSet001\\Control\\Session Manager", "AutoChkTimeout", new List<object>(), _log);

            (result.RegistryItem as MultiRegistryItem).AddEntry(currentControlSetItem);
            (result.RegistryItem as MultiRegistryItem).AddEntry(controlSet001Item);

            return result;
        }
        public AdjustmentCombinedEntry GetStartMessageEntry()
        {
            // A combined entry maps integer keys to separate registry items. Keys must be unique
            // per dictionary, so adding the same key twice throws.
            AdjustmentCombinedEntry result = new AdjustmentCombinedEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Systemstart.StartMessage"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = true,
                InCompatibility = new WindowsVersion[0]
            };

            (result.RegistryItem as CombinedRegistryItem).Items.Add(0, new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.String, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", "legalnoticecaption", new List<object>(), _log));
            (result.RegistryItem as CombinedRegistryItem).Items.Add(1, new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.String, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", "legalnoticetext", new List<object>(), _log));

            return result;
        }
        public AdjustmentCombinedEntry GetAutoLoginEntry()
        {
            // This sets no InteractionBehaviour or MustRestart, so both keep the defaults of
            // AdjustmentCombinedEntry. The four items below are keyed 0 to 3 in a fixed order.
            AdjustmentCombinedEntry result = new AdjustmentCombinedEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Systemstart.AutoLogin"),
                InCompatibility = new WindowsVersion[0]
            };

            // This is the only item with candidate values. The other three take free input and
            // have empty lists.
            var autoAdminLogonItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.String, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon", "AutoAdminLogon", new List<object>() { 0, 1 }, _log);
            // The candidate list is empty, so the stored name comes from input rather than a fixed
            // choice. This item is added under key 1 in Items.
            var userNameItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.String, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon", "DefaultUserName", new List<object>(), _log);
            // This writes a credential as a plain string value under Winlogon in LocalMachine.
            var passwordItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.String, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon", "DefaultPassword", new List<object>(), _log);
            // This item is added under key 3, the last of the four, and uses the same Winlogon key
            // as the three items above.
            var domainNameItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.String, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon", "DefaultDomainName", new List<object>(), _log);

            (result.RegistryItem as CombinedRegistryItem).Items.Add(0, autoAdminLogonItem);
            (result.RegistryItem as CombinedRegistryItem).Items.Add(1, userNameItem);
            (result.RegistryItem as CombinedRegistryItem).Items.Add(2, passwordItem);
            (result.RegistryItem as CombinedRegistryItem).Items.Add(3, domainNameItem);

            return result;
        }
        /// <summary>
        /// This is internal and is not included in any grouped list here.
        /// </summary>
        internal AdjustmentSimpleEntry GetNumlockAtAutostartEntry()
        {
            // This is the per-user String value InitialKeyboardIndicators, with the candidates 0
            // and 2 rather than 0 and 1. MustRestart is left unset.
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Systemstart.Numlock"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.String, "Control Panel\\Keyboard", "InitialKeyboardIndicators", new List<object>() { 0, 2 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This is internal and is not included in any grouped list here. HiberbootEnabled sits
        /// under LocalMachine, so writing it needs machine-wide access.
        /// </summary>
        internal AdjustmentSimpleEntry GetFastBootEntry()
        {
            // The key path begins with "System" where other entries use "SYSTEM". Windows registry
            // key names are case-insensitive, so both refer to the same key.
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Systemstart.FastBoot"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.DWord, "System\\CurrentControlSet\\Control\\Session Manager\\Power", "HiberbootEnabled", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        #endregion

        #region operationSystem
        /// <summary>
        /// This group mixes user-level and machine-level settings. Two of the entries are hidden on
        /// some Windows versions by the filter.
        /// </summary>
        internal List<object> GetOperatingSystemEntries_General()
        {
            // GetDefaultShutdownEntry lists Version_Win10 and Version_Win11_Home. On those
            // versions it is removed, and the elements after it each move up one position.
            List<object> entryList = new List<object>()
            {
                GetShowMenubarEntry(),
                GetPagefileOptimizationEntry(),
                GetLefthandedMouseEntry(),
                GetDisableCortanaEntry(),
                GetEnableUACasAdminEntry(),
                GetDefaultShutdownEntry(),
                GetCortanaVisualisation()
            };

            return FilterEntryForOSIncompatibility(entryList);
        }
        /// <summary>
        /// This is a ComboBox with five candidates { 0, 2, 4, 16, 64 } in the per-user
        /// Explorer\Advanced key. Its version list is the same pair as the folder sorting entry in
        /// the other order, and the order does not matter to Contains.
        /// </summary>
        public AdjustmentSimpleEntry GetDefaultShutdownEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.OperatingSystem.DefaultShutdown"),
                InteractionBehaviour = InteractionBehaviour.ComboBox,
                MustRestart = false,
                InCompatibility = new WindowsVersion[] { WindowsVersion.Version_Win10, WindowsVersion.Version_Win11_Home },
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "Start_PowerButtonAction", new List<object>() { 0, 2, 4, 16, 64 }, _log)
            };

            return result;
        }
        /// <summary>
        /// MustRestart is true, and the candidates are reversed as { 1, 0 }. The value is written
        /// to a per-user Policies path under Windows Search.
        /// </summary>
        public AdjustmentSimpleEntry GetDisableCortanaEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.OperatingSystem.DisableCortana"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = true,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Policies\\Microsoft\\Windows\\Windows Search", "AllowCortana", new List<object>() { 1, 0 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This is the per-user String value SwapMouseButtons under Control Panel\Mouse, with the
        /// candidates 0 and 1 and MustRestart unset.
        /// </summary>
        public AdjustmentSimpleEntry GetLefthandedMouseEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.OperatingSystem.LeftRightMouse"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.String, "Control Panel\\Mouse", "SwapMouseButtons", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// This sets only the description, the interaction kind and an empty InCompatibility. No
        /// RegistryItem is assigned, so it keeps the default of AdjustmentSimpleEntry.
        /// </summary>
        public AdjustmentSimpleEntry GetPagefileOptimizationEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.OperatingSystem.OptimizePagefile"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                InCompatibility = new WindowsVersion[0]
            };

            return result;
        }
        /// <summary>
        /// This is the per-user DWord AlwaysShowMenus, the first entry in the operating system
        /// group.
        /// </summary>
        public AdjustmentSimpleEntry GetShowMenubarEntry()
        {
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.OperatingSystem.ShowMenuEntry"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "AlwaysShowMenus", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        #endregion
    }
}
