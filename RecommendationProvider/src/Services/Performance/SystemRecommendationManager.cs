/*
 * Builds performance recommendations for four system settings: menu show delay, event-log
 * enabling, the event-log filter and Windows Recall. GetItemRecommendation dispatches on
 * entry.Indicator. The first three settings are read from registry values of a
 * RegistryPerformanceEntry, while Recall compares the IsEnabled flag of a PowershellEntry against
 * false. The constructor loads crawler discovery entries once, and the event-log builder later
 * looks up the "isSSD" entry among them. Builders return null when nothing needs changing or the
 * value cannot be used, and exceptions that escape a builder are logged and also turn into null.
 */
using System.Collections.Generic;
using System.Linq;
using PerformanceManager.Enums;
using PerformanceManager.Interfaces;
using PerformanceManager.Models;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Enums;
using RecommendationProvider.Model.Performance;
using System;
using AbCommons.Models;
using SystemCrawler;
using SystemCrawler.Model;

namespace RecommendationProvider.Services.Performance
{
    /// <summary>
    /// Handles the recommendation for System entries
    /// </summary>
    internal class SystemRecommendationManager : ICategoryManager
    {
        private readonly AppInformation _appInfo;
        private readonly SystemCrawlerController _crawler;
        /// <summary>
        /// Loaded in the constructor; only the "isSSD" entry is read, in
        /// GetWinEventLogRecommendation.
        /// </summary>
        private readonly List<DiscoveryEntry> _crawlerEntries;
        private readonly AbLog.Commons.Interfaces.IAbLog _log;
        private readonly AbLanguage.Interface.ILanguage _language;
        public SystemRecommendationManager(AppInformation appInfo, AbLanguage.Interface.ILanguage language, AbLog.Commons.Interfaces.IAbLog log)
        {
            _appInfo = appInfo;
            _log = log;
            _language = language;
            _crawler = new SystemCrawlerController(appInfo, language, log);
            _crawlerEntries = _crawler.LoadConfiguration();
        }

        /// <summary>
        /// Returns the recommendation for a SystemPerformanceEntry
        /// </summary>
        public Recommendation GetItemRecommendation(IPerformanceEntry entry)
        {

            // Unhandled indicators return null; exceptions from any builder, such as First()
            // finding no match, are logged and also give null.
            try
            {
                switch (entry.Indicator)
                {
                    case PerformanceIndicator.SystemMenuShowDelay:
                        return this.GetMenuDelayRecommendation(entry);
                    case PerformanceIndicator.WinEventLog:
                        return this.GetWinEventLogRecommendation(entry);
                    case PerformanceIndicator.WinEventLogFilter:
                        return this.GetWinEventLogFilterRecommendation(entry);
                    case PerformanceIndicator.WindowsRecall:
                        return this.GetWindowsRecallRecommendation(entry);
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex);
            }

            return null;
        }
        /// <summary>
        /// Flags the Logging value when it is exactly "All" or "Nothing" (ordinal, case-sensitive),
        /// each with its own translated reason. Either way the target is 1, and any other value
        /// yields null.
        /// </summary>
        private Recommendation GetWinEventLogFilterRecommendation(IPerformanceEntry entry)
        {
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance,
                RecommendedValue = 1
            };
            var reason = "";
            var reg = entry as RegistryPerformanceEntry;
            if (reg != null)
            {
                var items = reg.RegKeyItems;
                var itemsToModify = new Dictionary<RegKeyItem, object>();
                RegKeyItem regKeyItem = null;
                var regValue = "";
                // The value is read only if items is non-null, exactly one Logging item exists and
                // its RegKey is set. With no Logging item at all, First() throws
                // InvalidOperationException, which GetItemRecommendation logs before returning
                // null.
                if (items?.Where(r => r.KeyName.Equals("Logging"))?.First().RegKey != null && items.Where(r => r.KeyName.Equals("Logging")).Count() == 1)
                {
                    regKeyItem = items.Where(r => r.KeyName.Equals("Logging")).First();
                    regValue = regKeyItem.GetValue()?.ToString();
                }

                // regValue stays "" if the guard failed, or becomes null if GetValue returned
                // null; both cases fall through to the final else.
                if (regValue?.Equals("All") == true)
                {
                    reason = _language.GetTranslation("RecommendationProvider.System.Reason.WinEventLogFilter.All");
                    itemsToModify.Add(regKeyItem, recommendation.RecommendedValue);
                }
                else if (regValue?.Equals("Nothing") == true)
                {
                    reason = _language.GetTranslation("RecommendationProvider.System.Reason.WinEventLogFilter.Nothing");
                    itemsToModify.Add(regKeyItem, recommendation.RecommendedValue);
                }
                else
                    return null;

                recommendation.ActionScope = new PerformanceActionScope()
                {
                    Reason = reason,
                    ActionSuggestion = RecommendationSuggestion.ChangeValue,
                    RecommendedValues = itemsToModify
                };
                return recommendation;
            }
            return null;
        }


        /// <summary>
        /// Return the recommendation for a Menu entry
        /// </summary>
        private Recommendation GetMenuDelayRecommendation(IPerformanceEntry entry)
        {
            // Target is 200 and any different value is flagged. For example, "400" gets the
            // TooHigh reason, "100" gets TooLow, and "200" returns null. Both flagged cases
            // recommend setting 200.
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance,
                RecommendedValue = 200
            };
            var reason = "";
            var regvalue = "";
            var reg = entry as RegistryPerformanceEntry;
            if (reg != null)
            {
                try
                {
                    var items = reg.RegKeyItems;
                    var itemsToModify = new Dictionary<RegKeyItem, object>();
                    // Only the first MenuShowDelay item is considered; without one there is
                    // nothing to recommend.
                    var regKey = items.FirstOrDefault(r => r.KeyName.Equals("MenuShowDelay"));
                    if (regKey != null)
                        regvalue = regKey.GetValue()?.ToString();
                    else
                        return null;
                    if (int.Parse(regvalue) > (int)recommendation.RecommendedValue) //max 200
                    {
                        reason = _language.GetTranslation("RecommendationProvider.System.Reason.MenuDelay.TooHigh");
                        itemsToModify.Add(regKey, recommendation.RecommendedValue);
                    }
                    else if (int.Parse(regvalue) < (int)recommendation.RecommendedValue)
                    {
                        reason = _language.GetTranslation("RecommendationProvider.System.Reason.MenuDelay.TooLow");
                        itemsToModify.Add(regKey, recommendation.RecommendedValue);
                    }
                    else
                        return null;

                    recommendation.ActionScope = new PerformanceActionScope()
                    {
                        Reason = reason,
                        ActionSuggestion = RecommendationSuggestion.ChangeValue,
                        RecommendedValues = itemsToModify
                    };
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentNullException)
                {
                    // A non-numeric or null value ends in FormatException or
                    // ArgumentNullException; both return null here.
                    _log.Error($"FormatException: Type: {regvalue?.GetType().ToString() ?? "null"}", ex);
                    return null;
                }
                catch (Exception ex)
                {
                    // Other exceptions are logged but do not return early. The recommendation is
                    // still returned, possibly before ActionScope was assigned.
                    _log.Error(ex);
                }

                return recommendation;
            }

            return null;
        }

        /// <summary>
        /// Returns the Recommendation for a WinEvent entry
        /// </summary>
        private Recommendation GetWinEventLogRecommendation(IPerformanceEntry entry)
        {
            // Target is 0. On an SSD, a single readable EnableEvents value above 0 is flagged for
            // change to 0, for example "1" becomes 0. A value of 0 or less, or any non-SSD system,
            // returns null.
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance,
                RecommendedValue = 0
            };
            var reason = "";
            var regvalue = "";
            var reg = entry as RegistryPerformanceEntry;
            if (reg != null)
            {
                var items = reg.RegKeyItems;
                var itemsToModify = new Dictionary<RegKeyItem, object>();
                RegKeyItem regKeyItem = null;
                // Uses the same single-item guard as the Logging check, with the same First()
                // exception when no EnableEvents item exists.
                if (items?.Where(r => r.KeyName.Equals("EnableEvents"))?.First().RegKey != null && items.Where(r => r.KeyName.Equals("EnableEvents")).Count() == 1)
                {
                    regKeyItem = items.Where(r => r.KeyName.Equals("EnableEvents")).First();
                    regvalue = regKeyItem.GetValue()?.ToString();
                }

                // First() throws if the crawler configuration has no "isSSD" entry, and
                // GetItemRecommendation logs that exception.
                var isSSD = _crawlerEntries.Where(d => d.Name == "isSSD").First().Value;
                if (isSSD == true)
                {
                    try
                    {
                        // If the guard failed, regvalue is "", and int.Parse throws
                        // FormatException, which is logged here and returns null. If GetValue
                        // returned null, regvalue is null and int.Parse throws
                        // ArgumentNullException, which is not caught here and reaches
                        // GetItemRecommendation.
                        if (int.Parse(regvalue) > (int)recommendation.RecommendedValue)
                        {
                            reason = _language.GetTranslation("RecommendationProvider.System.Reason.WinEventLog");
                            itemsToModify.Add(regKeyItem, recommendation.RecommendedValue);
                        }
                        else
                            return null;
                    }
                    catch (FormatException ex)
                    {
                        _log.Error($"FormatException: Type: {regvalue?.GetType().ToString() ?? "null"}", ex);
                        return null;
                    }
                }
                else //no recommendation for non ssd
                    return null;

                recommendation.ActionScope = new PerformanceActionScope()
                {
                    Reason = reason,
                    ActionSuggestion = RecommendationSuggestion.ChangeValue,
                    RecommendedValues = itemsToModify
                };
                return recommendation;
            }
            return null;
        }

        /// <summary>
        /// Target is false. When the PowerShell entry's IsEnabled differs from false, a ChangeValue
        /// recommendation is returned with no RecommendedValues dictionary. Otherwise, or for any
        /// non-PowerShell entry, the result is null.
        /// </summary>
        private Recommendation GetWindowsRecallRecommendation(IPerformanceEntry entry)
        {
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance,
                RecommendedValue = false
            };

            var powershellEntry = entry as PowershellEntry;
            if (powershellEntry != null)
            {
                try
                {
                    if (!((bool)recommendation.RecommendedValue).Equals(powershellEntry.IsEnabled))                    
                    {
                        // This reuses the Visualisation category's default reason text.
                        var reason = _language.GetTranslation("RecommendationProvider.Visualisation.Reason.Default");

                        recommendation.ActionScope = new PerformanceActionScope
                        {
                            Reason = reason,
                            ActionSuggestion = RecommendationSuggestion.ChangeValue
                        };

                        return recommendation;
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged with a fixed message and the method falls through to
                    // return null.
                    _log.Error("Could not get recommendation for Windows Recall", ex);
                }
            }
            return null;
        }
    }
}
