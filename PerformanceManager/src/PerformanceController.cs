/*
 * Builds the list of performance entries, one per PerformanceIndicator: registry-backed entries
 * put together by the Registry, DWord and Text helpers, a PowerShell-backed entry for Windows
 * Recall and a service-backed entry for the Themes service. Each entry is named by Translate.
 * Nothing is cached: every call to GetPerformanceEntries creates new objects, so each RegKeyItem
 * opens its key at that moment. GetPerformanceEntriesAsync adds a wait for the PowerShell status,
 * and GetPerformanceEntry searches a freshly built list by name.
 */
using AbLanguage.Interface;

using AbLog.Commons.Interfaces;

using DorraVik;

using Microsoft.Win32;

using PerformanceManager.Enums;
using PerformanceManager.Interfaces;
using PerformanceManager.Models;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PerformanceManager
{
    /// <summary>
    /// Lists the performance settings (one entry per <see cref="PerformanceIndicator"/>) with their
    /// current state.
    /// </summary>
    public class PerformanceController
    {
        /// <summary>
        /// These paths carry no hive; each item picks its own, so EXPLORER itself is opened under
        /// LocalMachine for AlwaysUnloadDLL while the paths built on it are opened under
        /// CurrentUser.
        /// </summary>
        private const string CONTROL = @"SYSTEM\CurrentControlSet\Control";
        private const string MEMORY_MANAGEMENT = CONTROL + @"\Session Manager\Memory Management";
        private const string FILESYSTEM = CONTROL + @"\FileSystem";
        private const string CIMOM = @"SOFTWARE\Microsoft\WBEM\CIMOM";
        private const string DESKTOP = @"Control Panel\Desktop";
        private const string CURRENT_VERSION = @"Software\Microsoft\Windows\CurrentVersion";
        private const string EXPLORER = CURRENT_VERSION + @"\Explorer";
        private const string EXPLORER_ADVANCED = EXPLORER + @"\Advanced";
        private const string EXPLORER_POLICIES = CURRENT_VERSION + @"\Policies\Explorer";
        private const string VISUAL_EFFECTS = EXPLORER + @"\VisualEffects";

        /// <summary>
        /// Names are looked up through this on every build, so a name kept under one language no
        /// longer matches in GetPerformanceEntry after the language changes.
        /// </summary>
        private readonly ILanguage _language;
        private readonly IAbLog _log;

        public PerformanceController(ILanguage language, IAbLog log)
        {
            _language = language;
            _log = log;
        }

        /// <summary>
        /// Builds the entries afresh, each reading the current state of its setting.
        /// </summary>
        public List<IPerformanceEntry> GetPerformanceEntries()
        {
            // Only shorthands for the item lines; RegKeyItem opens the hive in the 64-bit registry
            // view.
            var lm = RegistryHive.LocalMachine;
            var cu = RegistryHive.CurrentUser;
            // Entries with several items (Prefetching, MaximumConnection, NtfsShortcutSearch) get
            // the same value written into each item by Change.
            return
            [
                Registry(PerformanceCategory.SystemStart, PerformanceIndicator.ForceClosingOfProcesses, Text(lm, CONTROL, "WaitToKillServiceTimeout", "5000", "2000", "5000", "20000")),
                Registry(PerformanceCategory.SystemStart, PerformanceIndicator.BootFileDefragmentation, Text(lm, @"SOFTWARE\Microsoft\Dfrg\BootOptimizeFunction", "Enable", "Y", "Y", "N")),
                Registry(PerformanceCategory.SystemStart, PerformanceIndicator.ClosingTaskTime, DWord(cu, DESKTOP, "LowLevelHooksTimeout", 5000, 1000, 3000, 5000)),

                Registry(PerformanceCategory.System, PerformanceIndicator.SystemMenuShowDelay, Text(cu, DESKTOP, "MenuShowDelay", "400", "0", "200", "400")),
                Registry(PerformanceCategory.System, PerformanceIndicator.WinEventLog, Text(lm, CIMOM, "EnableEvents", "1", "0", "1")),
                Registry(PerformanceCategory.System, PerformanceIndicator.WinEventLogFilter, Text(lm, CIMOM, "Logging", "1", "0", "1", "2")),
                new PowershellEntry(PerformanceCategory.System, PerformanceIndicator.WindowsRecall, Translate(PerformanceIndicator.WindowsRecall), _language, _log,
                    _language.GetTranslation("PerformanceManager.PerformanceIndicator.WindowsRecall.Description")),

                Registry(PerformanceCategory.Memory, PerformanceIndicator.Prefetching,
                    DWord(lm, MEMORY_MANAGEMENT + @"\PrefetchParameters", "EnableSuperFetch", 3, 0, 1, 2, 3),
                    DWord(lm, MEMORY_MANAGEMENT + @"\PrefetchParameters", "EnablePrefetcher", 3, 0, 1, 2, 3)),
                Registry(PerformanceCategory.Memory, PerformanceIndicator.UnloadDLL, DWord(lm, EXPLORER, "AlwaysUnloadDLL", 0, 0, 1)),
                Registry(PerformanceCategory.Memory, PerformanceIndicator.DisablePagingExecutive, DWord(lm, MEMORY_MANAGEMENT, "DisablePagingExecutive", 0, 0, 1)),

                Registry(PerformanceCategory.Network, PerformanceIndicator.NetworkMapping, DWord(cu, EXPLORER_POLICIES, "LinkResolveIgnoreLinkInfo", 0, 0, 1)),
                Registry(PerformanceCategory.Network, PerformanceIndicator.NoNetCrawling, DWord(cu, EXPLORER_ADVANCED, "NoNetCrawling", 0, 0, 1)),
                Registry(PerformanceCategory.Network, PerformanceIndicator.MaximumConnection,
                    DWord(cu, CURRENT_VERSION + @"\Internet Settings", "MaxConnectionsPerServer", 2, 2, 4, 10, 128),
                    DWord(cu, CURRENT_VERSION + @"\Internet Settings", "MaxConnectionsPer1_0Server", 4, 2, 4, 10, 128)),

                Registry(PerformanceCategory.Ntfs, PerformanceIndicator.NtfsDisable8Dot3Name, DWord(lm, FILESYSTEM, "NtfsDisable8dot3NameCreation", 2, 0, 1, 2, 3)),
                Registry(PerformanceCategory.Ntfs, PerformanceIndicator.NtfsShortcutSearch,
                    DWord(cu, EXPLORER_POLICIES, "NoResolveTrack", 0, 0, 1),
                    DWord(cu, EXPLORER_POLICIES, "NoResolveSearch", 0, 0, 1)),
                Registry(PerformanceCategory.Ntfs, PerformanceIndicator.NtfsDisableAccessTimeUpdate, DWord(lm, FILESYSTEM, "NtfsDisableLastAccessUpdate", unchecked((int)0x80000002), 0, 1)),

                Registry(PerformanceCategory.Visual, PerformanceIndicator.SmoothTaskbar, DWord(cu, EXPLORER_ADVANCED, "TaskbarAnimations", 1, 0, 1)),
                Registry(PerformanceCategory.Visual, PerformanceIndicator.MinMaximizingAnimations, Text(cu, DESKTOP + @"\WindowMetrics", "MinAnimate", "1", "0", "1")),
                Registry(PerformanceCategory.Visual, PerformanceIndicator.MouseCursorShadow, DWord(cu, VISUAL_EFFECTS + @"\CursorShadow", "DefaultApplied", 1, 0, 1)),
                Registry(PerformanceCategory.Visual, PerformanceIndicator.MovingContent, Text(cu, DESKTOP, "DragFullWindows", "1", "0", "1")),
                new WindowsServiceEntry(PerformanceCategory.Visual, PerformanceIndicator.Theme, Translate(PerformanceIndicator.Theme), new AbServiceController(_log).GetService("Themes")),
                Registry(PerformanceCategory.Visual, PerformanceIndicator.WindowsDesignProfile, DWord(cu, VISUAL_EFFECTS, "VisualFXSetting", 0, 0, 1, 2, 3)),
            ];
        }

        /// <summary>
        /// The entries once the state of those read by a command (Windows Recall) is in.
        /// </summary>
        public async Task<List<IPerformanceEntry>> GetPerformanceEntriesAsync()
        {
            // A new list each time, so the awaited status belongs to these entries and not to any
            // list returned earlier.
            List<IPerformanceEntry> entries = GetPerformanceEntries();
            // Only PowershellEntry instances are awaited; if a status read faults, the await
            // rethrows and no list is returned.
            await Task.WhenAll(entries.OfType<PowershellEntry>().Select(e => e.StatusRead));
            return entries;
        }

        /// <summary>
        /// The entry with this (translated) name; null when there is none.
        /// </summary>
        public IPerformanceEntry GetPerformanceEntry(string name)
        {
            // Builds every entry just to find one; string equality is ordinal and case-sensitive,
            // and with two equal translations the earlier entry wins.
            return GetPerformanceEntries().FirstOrDefault(e => e.Name == name);
        }

        private string Translate(PerformanceIndicator indicator)
        {
            // The key is the prefix plus the member name, e.g. Theme gives
            // "PerformanceManager.PerformanceIndicator.Theme", so renaming a member changes the
            // key.
            return _language.GetTranslation("PerformanceManager.PerformanceIndicator." + indicator);
        }

        /// <summary>
        /// The items keep the order given; with none, Change has nothing to write.
        /// </summary>
        private RegistryPerformanceEntry Registry(PerformanceCategory category, PerformanceIndicator indicator, params RegKeyItem[] items)
        {
            return new RegistryPerformanceEntry(category, indicator, Translate(indicator), items.ToList());
        }

        /// <summary>
        /// The first int is the default and the rest are the offered values, e.g. 5000, 1000, 3000,
        /// 5000 gives DefaultValue 5000 and Values [1000, 3000, 5000], boxed as ints.
        /// </summary>
        private RegKeyItem DWord(RegistryHive hive, string subKey, string keyName, int defaultValue, params int[] values)
        {
            return new RegKeyItem(hive, subKey, keyName, RegistryValueKind.DWord, defaultValue, values.Cast<object>().ToList(), _log);
        }

        /// <summary>
        /// Like DWord but kept as strings, so numeric settings such as MenuShowDelay are written as
        /// string values.
        /// </summary>
        private RegKeyItem Text(RegistryHive hive, string subKey, string keyName, string defaultValue, params string[] values)
        {
            return new RegKeyItem(hive, subKey, keyName, RegistryValueKind.String, defaultValue, values.Cast<object>().ToList(), _log);
        }
    }
}
