/*
 * Evaluates system-start performance settings and turns each one that differs from a fixed target
 * into a PerformanceRecommendation. GetItemRecommendation dispatches on the entry's indicator to
 * one of three evaluators. Each evaluator reads one named registry item from the entry and
 * compares it to its target. When they differ, it returns a recommendation whose
 * PerformanceActionScope maps that item to the target value. A null result means the setting
 * already matches, could not be read, or the indicator is not handled here. The crawler
 * configuration, loaded once in the constructor, supplies the isSSD flag for the boot-file
 * decision.
 */
using AbCommons.Models;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using Microsoft.Win32;
using PerformanceManager.Enums;
using PerformanceManager.Models;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Enums;
using SystemCrawler.Model;

using System;
using System.Collections.Generic;
using System.Linq;

using RecommendationProvider.Model.Performance;

namespace RecommendationProvider.Services.Performance
{
    internal class SystemStartRecommendationManager : ICategoryManager
    {
        private readonly AppInformation _appInfo;
        private readonly SystemCrawler.SystemCrawlerController _crawler;
        private readonly List<DiscoveryEntry> _crawlerEntries;
        private readonly IAbLog _log;
        private readonly ILanguage _language;

        internal SystemStartRecommendationManager(AppInformation appInfo, ILanguage language, IAbLog log)
        {
            _appInfo = appInfo;
            _log = log;
            _language = language;
            _crawler = new SystemCrawler.SystemCrawlerController(appInfo, language, log);
            // Read once here; every later evaluation uses this list.
            _crawlerEntries = _crawler.LoadConfiguration();
        }
        #region Impementation of ICategoryManager
        public Recommendation GetItemRecommendation(PerformanceManager.Interfaces.IPerformanceEntry entry)
        {
            try
            {
                // Indicators other than these three fall through to null. A null entry throws on
                // the Indicator access, and that exception, like any thrown by an evaluator, is
                // logged and turns into null.
                switch (entry.Indicator)
                {
                    case PerformanceIndicator.ForceClosingOfProcesses:
                        return GetForceClosingRecommendation(entry);
                    case PerformanceIndicator.BootFileDefragmentation:
                        return GetBootfileDefragmentationRecommendation(entry);
                    case PerformanceIndicator.ClosingTaskTime:
                        return GetClosingTaskTimeRecommendation(entry);
                }
            }
            catch (Exception caughtEx)
            {
                _log?.Error(caughtEx);
            }
            return null;
        }
        #endregion
        private Recommendation GetForceClosingRecommendation(PerformanceManager.Interfaces.IPerformanceEntry entry)
        {
            // Guards direct calls; through the dispatcher a null entry already fails on
            // entry.Indicator.
            if (entry == null)
            {
                _log?.Error("IPerformanceEntry parameter is null");
                return null;
            }

            // RecommendedValue holds a boxed int, so the comparisons below unbox it with (int).
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Category = RecommendationCategory.Performance,
                Name = entry.Name,
                RecommendedValue = 5000
            };
            string reason = "";
            string currentValue = "";
            // Only registry-backed entries can be evaluated; other entry types return null.
            if (entry is RegistryPerformanceEntry reg)
            {
                try
                {
                    var allItems = reg.RegKeyItems;
                    Dictionary<RegKeyItem, object> itemsToModify = [];
                    if (allItems == null)
                    {
                        _log?.Error("Could not get RegKeyItems or they are null");
                        return null;
                    }
                    // First throws when no WaitToKillServiceTimeout item exists; the general catch
                    // below logs it and the method returns null.
                    var currentRegItem = allItems.Where(r => r.KeyName.Equals("WaitToKillServiceTimeout")).First();
                    // If the item has no registry key, currentValue stays empty and int.Parse
                    // fails with FormatException, so nothing is recommended. A null value from
                    // GetValue ends in the general catch instead.
                    if (currentRegItem?.RegKey != null)
                    {
                        currentValue = currentRegItem.GetValue()?.ToString();
                    } 
                    int currentInt = int.Parse(currentValue);
                    // Any deviation from 5000 is reported, in either direction. For example, 20000
                    // gives the too-high reason and 2000 the too-low one, and both map the item to
                    // 5000.
                    if (currentInt > (int)recommendation.RecommendedValue)
                    {
                        reason = _language.GetTranslation("RecommendationProvider.Systemstart.Reason.ForceClosingTooHigh");
                        itemsToModify.Add(currentRegItem, recommendation.RecommendedValue);
                        // currentValue is bigger than int 5000
                    }
                    else if (currentInt < (int)recommendation.RecommendedValue)
                    {
                        reason = _language.GetTranslation("RecommendationProvider.Systemstart.Reason.ForceClosingTooLow");
                        itemsToModify.Add(currentRegItem, recommendation.RecommendedValue);
                        // currentValue is smaller than int 5000
                    }
                    else
                    {
                        // currentValue is 5000
                        return null;
                    }
                    // The scope holds exactly one entry: the item read above, mapped to the boxed
                    // 5000.
                    recommendation.ActionScope = new PerformanceActionScope
                    {
                        Reason = reason,
                        ActionSuggestion = RecommendationSuggestion.ChangeValue,
                        RecommendedValues = itemsToModify
                    };
                    return recommendation;
                }
                catch (FormatException caught)
                {
                    _log?.Error($"FormatException: Type: {currentValue?.GetType().ToString() ?? "null"}", caught);
                }
                catch (Exception caught)
                {
                    _log?.Error(caught);
                }
            }
            return null;
        }
        private Recommendation GetBootfileDefragmentationRecommendation(PerformanceManager.Interfaces.IPerformanceEntry entry)
        {
            // This runs outside any try. A missing isSSD entry makes First throw, which
            // GetItemRecommendation logs before returning null.
            var discoveryItem = _crawlerEntries.Where(d => d.Name == "isSSD").First();
            _log?.Info($"{discoveryItem.Name} : {discoveryItem.Value}");
            // The recommended value is set from the SSD flag here and again inside the comparison
            // below; both places pick "N" for an SSD and "Y" otherwise.
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance
            };
            string reason = "";

            // recommendedValue is N
            if (discoveryItem.Value == true)
            {
                recommendation.RecommendedValue = "N";
                _log?.Info("GetBootfileDefragmentationRecommendation: RecommendedValue is N");
            }
            else
            {
                recommendation.RecommendedValue = "Y";
                _log?.Info("GetBootfileDefragmentationRecommendation: RecommendedValue is Y");
            }

            // currentValue
            string currentValue = "";
            if (entry is RegistryPerformanceEntry reg)
            {
                try
                {
                    // Reads RegKeyItems[0] only for logging; an empty list throws here, and the
                    // bare catch turns that into null.
                    _log?.Info($"Current Value of {entry.Name}: {reg.RegKeyItems[0].CurrentValue}");
                    var allItems = reg.RegKeyItems;
                    Dictionary<RegKeyItem, object> itemsToModify = [];
                    // Locates the Enable value by exact, case-sensitive key name; First throws if
                    // it is absent, which again ends in null.
                    var currentRegItem = allItems.Where(r => r.KeyName.Equals("Enable")).First();
                    if (currentRegItem?.RegKey != null)
                    {
                        var retrievedValue = currentRegItem.GetValue();
                        if (retrievedValue != null)
                        {
                            // Only string data is compared. An int value maps to empty and, like a
                            // missing key or null data, leads to the early null return below.
                            currentValue = retrievedValue switch
                            {
                                int => "",
                                string val => val,
                                _ => currentValue,
                            };
                            _log?.Info("GetBootfileDefragmentationRecommendation: CurrentValue is " + currentValue);
                        }
                    }

                    if (!string.IsNullOrEmpty(currentValue))
                    {
                        // Enable = N = Disable
                        // Enable = Y = Enable
                        // SSD inside => Enable = N (Ignore when already N)
                        // No SSD inside => Enable = Y (Ignore when already Y)
                        if (discoveryItem.Value == true)
                        {
                            recommendation.RecommendedValue = "N";
                            _log?.Info($"SSD inside! - Recommendation: {recommendation.RecommendedValue}");
                            // Example: on an SSD with Enable set to "Y", the strings differ, so
                            // the SSD reason is used and the item is mapped to "N"; with "N"
                            // already set, nothing is recommended. The comparison is
                            // case-sensitive, so "n" also counts as differing.
                            if (!currentValue.Equals((string)recommendation.RecommendedValue))
                            {
                                reason = _language.GetTranslation("RecommendationProvider.Systemstart.Reason.BootfileDefragmentation.SSD");
                                itemsToModify.Add(currentRegItem, recommendation.RecommendedValue);
                            }
                            else
                            {
                                // Ignore
                                return null;
                            }
                        }
                        else
                        {
                            recommendation.RecommendedValue = "Y";
                            _log?.Info($"No SSD inside! - Recommendation: {recommendation.RecommendedValue}");
                            if (!currentValue.Equals((string)recommendation.RecommendedValue))
                            {
                                reason = _language.GetTranslation("RecommendationProvider.Systemstart.Reason.BootfileDefragmentation.NoSSD");
                                itemsToModify.Add(currentRegItem, recommendation.RecommendedValue);
                            }
                            else
                            {
                                // Ignore
                                return null;
                            }
                        }
                    }
                    else
                    {
                        // Reached when the Enable value is missing, empty or not a string.
                        return null;
                    }
                    recommendation.ActionScope = new PerformanceActionScope
                    {
                        Reason = reason,
                        ActionSuggestion = RecommendationSuggestion.ChangeValue,
                        RecommendedValues = itemsToModify
                    };
                    _log?.Info($"FINAL EVALUATION: {recommendation}");
                    return recommendation;
                }
                catch
                {
                    // not yet interested in exceptions ...
                }
            }
            return null;
        }
        /// <summary>
        /// Same high/low check as the force-closing evaluator, against 3000 and the
        /// LowLevelHooksTimeout item, but without its own try. A missing item or a non-numeric
        /// string throws into GetItemRecommendation, which logs it and returns null.
        /// </summary>
        private Recommendation GetClosingTaskTimeRecommendation(PerformanceManager.Interfaces.IPerformanceEntry entry)
        {
            // Recommended Value: 3000
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance,
                RecommendedValue = 3000
            };
            string reason = "";
            int? currentValue = null;

            if (entry is RegistryPerformanceEntry reg)
            {
                var allItems = reg.RegKeyItems;
                Dictionary<RegKeyItem, object> itemsToModify = [];
                var currentRegItem = allItems.Where(r => r.KeyName.Equals("LowLevelHooksTimeout")).First();
                if (currentRegItem?.RegKey != null)
                {
                    // currentValue SZ oder DWORD???
                    var val = currentRegItem.GetValue();
                    // The value may be stored as DWORD or string, so both are accepted; any other
                    // type leaves currentValue null.
                    if (val is int castedInt)
                    {
                        currentValue = castedInt;
                    }
                    else if (val is string castedString)
                    {
                        currentValue = int.Parse(castedString);
                    }
                    Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop")?.GetValue("LowLevelHooksTimeout");

                    // Comparisons on a null int? are false both ways, so an unreadable value falls
                    // into the final else and yields null. Example: 5000 reports too high and 1000
                    // too low, and each maps the item to 3000.
                    if (currentValue > (int)recommendation.RecommendedValue)
                    {
                        // currentValue is > 3000
                        // smaller than 3000 is recommendet
                        reason = _language.GetTranslation("RecommendationProvider.Systemstart.Reason.ClosingTaskTime.TooHigh");
                        itemsToModify.Add(currentRegItem, recommendation.RecommendedValue);
                    }
                    else if (currentValue < (int)recommendation.RecommendedValue)
                    {
                        // currentValue is < 3000
                        reason = _language.GetTranslation("RecommendationProvider.Systemstart.Reason.ClosingTaskTime.TooLow");
                        itemsToModify.Add(currentRegItem, recommendation.RecommendedValue);
                    }
                    else
                    {
                        // currentValue is 3000
                        return null;
                    }
                }
                else
                {
                    // The item has no registry key behind it, so there is nothing to evaluate.
                    return null;
                }
                recommendation.ActionScope = new PerformanceActionScope
                {
                    Reason = reason,
                    ActionSuggestion = RecommendationSuggestion.ChangeValue,
                    RecommendedValues = itemsToModify
                };
                return recommendation;
            }
            return null;
        }
    }
}
