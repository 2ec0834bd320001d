/*
 * Builds rows of the Adjustments screen, one per method. Each is a new AdjustmentSimpleEntry with
 * a description translated through _language, no incompatible Windows versions, and one
 * SimpleRegistryItem that logs write failures to _log. The candidate list sets the control's
 * values: index 0 is written when a checkmark is cleared and index 1 when it is set. The row
 * counts as on only when the stored value equals index 1 as text.
 */
using AbCommons.Helper;
using AdjustmentsManager.Model.ActionItems;
using AdjustmentsManager.Model.Entries;
using AdjustmentsManager.Model.Enum;
using Microsoft.Win32;
using System.Collections.Generic;

namespace AdjustmentsManager.logic
{
    /// <summary>
    /// The factories of the grouped lists that the other half of this class does not hold.
    /// </summary>
    partial class EntryAllocationService
    {
        public AdjustmentSimpleEntry GetNotificationBalloonEntry()
        {
            // Clearing the checkmark writes DWORD 0 to EnableBalloonTips under HKCU and setting it
            // writes 1; MustRestart is false, so no restart is asked for.
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Visualisation.NotificationBalloons"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "EnableBalloonTips", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// Shell icon 29 is the arrow overlay of shortcuts: shell32's arrow (-30) when off, its
        /// blank icon (-50) when on.
        /// </summary>
        public AdjustmentSimpleEntry GetRemoveShortcutArrowEntry()
        {
            // The value is written as REG_SZ, so %windir% stays literal text. Clearing the
            // checkmark writes the -30 reference back instead of deleting the value, and the row
            // reads as on only when the stored text equals the -50 one, ignoring case. Writing
            // under HKLM can fail without administrator rights; SetValue then logs the error and
            // returns false.
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.RemoveShortcutArrow"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = true,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.String, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Icons", "29", new List<object>() { "%windir%\\System32\\shell32.dll,-30", "%windir%\\System32\\shell32.dll,-50" }, _log)
            };

            return result;
        }
        /// <summary>
        /// The sync provider notifications are the advertisements Explorer shows.
        /// </summary>
        public AdjustmentSimpleEntry GetAdvertisementEntry()
        {
            // Ticking writes 1 to ShowSyncProviderNotifications, which turns these notifications
            // on.
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.Explorer.ShowAdvertisement"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", "ShowSyncProviderNotifications", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// EnableLUA runs all administrators in Admin Approval Mode, i.e. with UAC.
        /// </summary>
        public AdjustmentSimpleEntry GetEnableUACasAdminEntry()
        {
            // Stored under HKLM like the shortcut arrow, so the same write failure applies; the
            // change needs a restart, as MustRestart says.
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.OperatingSystem.EnableUACasAdmin"),
                InteractionBehaviour = InteractionBehaviour.Checkmark,
                MustRestart = true,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.LocalMachine, RegistryValueKind.DWord, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", "EnableLUA", new List<object>() { 0, 1 }, _log)
            };

            return result;
        }
        /// <summary>
        /// The search box on the taskbar: hidden, icon, box.
        /// </summary>
        public AdjustmentSimpleEntry GetCortanaVisualisation()
        {
            // The ComboBox offers 0, 1 and 2 in this order; through IsActivated and SetActivated,
            // only 1 counts as on and 0 as off.
            AdjustmentSimpleEntry result = new AdjustmentSimpleEntry()
            {
                Description = _language.GetTranslation("AdjustmentsManager.Category.OperatingSystem.CortanaVisualisation"),
                InteractionBehaviour = InteractionBehaviour.ComboBox,
                MustRestart = false,
                InCompatibility = new WindowsVersion[0],
                RegistryItem = new SimpleRegistryItem(RegistryHive.CurrentUser, RegistryValueKind.DWord, "Software\\Microsoft\\Windows\\CurrentVersion\\Search", "SearchboxTaskbarMode", new List<object>() { 0, 1, 2 }, _log)
            };

            return result;
        }
    }
}
