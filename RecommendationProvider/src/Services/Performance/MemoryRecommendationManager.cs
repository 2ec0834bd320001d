/*
 * Turns memory-related registry performance entries into change recommendations.
 * GetItemRecommendation dispatches by indicator to one of three builders. Each builder filters the
 * entry's registry items by key name, reads each current value as an int or a string, and collects
 * the items that need a new value into a dictionary of item to value. A recommendation is returned
 * only when that dictionary is non-empty; otherwise, or on any exception, the result is null. The
 * builders share the crawler configuration loaded once in the constructor, and its isSSD entry,
 * the Windows version and the summed memory size from the info controller decide which items are
 * flagged.
 */
using AbCommons.Helper;
using AbCommons.Models;
using TelriTec;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using PerformanceManager.Enums;
using PerformanceManager.Interfaces;
using PerformanceManager.Models;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Enums;
using RecommendationProvider.Model.Performance;
using SystemCrawler;
using SystemCrawler.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RecommendationProvider.Services.Performance
{
    /// <summary>
    /// Manager for memory performance recommendations
    /// </summary>
    internal class MemoryRecommendationManager : ICategoryManager
    {
        /// <summary>
        /// SystemCrawlerController
        /// </summary>
        private readonly SystemCrawlerController _crawler;

        /// <summary>
        /// InfoController
        /// </summary>
        private readonly AbInfoController _infoController;

        /// <summary>
        /// List of discovery configurations
        /// </summary>
        private readonly List<DiscoveryEntry> _crawlerEntries;

        /// <summary>
        /// Logger
        /// </summary>
        private readonly IAbLog _log;

        /// <summary>
        /// ApplicationInformation
        /// </summary>
        private readonly AppInformation _appInfo;

        /// <summary>
        /// Language instance
        /// </summary>
        private readonly ILanguage _language;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="appInfo">ApplicationInformation</param>
        public MemoryRecommendationManager(AppInformation appInfo, ILanguage language, IAbLog log)
        {
            _log = log;
            _appInfo = appInfo;
            _language = language;
            _infoController = new AbInfoController(language, log);
            _crawler = new SystemCrawlerController(appInfo, language, log);
            // The configuration is loaded once here and kept in a field, so every later call reads
            // the same isSSD entry instead of asking the crawler again.
            _crawlerEntries = _crawler.LoadConfiguration();
        }

        /// <summary>
        /// Gets the recommendation for a specific item
        /// </summary>
        /// <param name="entry">The item for which recommendation should be determined</param>
        /// <returns>The recommendation for the provided item</returns>
        public Recommendation? GetItemRecommendation(IPerformanceEntry entry)
        {
            // Exceptions from any builder, such as a missing isSSD entry or a second Add of the
            // same dictionary key, are logged below and turn into a null result.
            try
            {
                switch (entry.Indicator)
                {
                    case PerformanceIndicator.Prefetching:
                        return GetPrefetchingRecommendation(entry);
                    case PerformanceIndicator.UnloadDLL:
                        return GetUnloadDllRecommendation(entry);
                    case PerformanceIndicator.DisablePagingExecutive:
                        return GetDisablePagingExecutiveRecommendation(entry);
                }
            }
            catch (Exception e)
            {
                _log?.Error(e);
            }

            // Indicators without a case, and builders that threw, both end here with no
            // recommendation.
            return null;
        }
        /// <summary>
        /// Gets Prefetching recommendation
        /// </summary>
        /// <param name="entry">Entry for what the recommendation is</param>
        /// <returns>A possibly not null recommendation</returns>
        private Recommendation? GetPrefetchingRecommendation(IPerformanceEntry entry)
        {
            // The target for both keys is 0. Int values are compared with it directly and string
            // values with its text "0".
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance,
                RecommendedValue = 0
            };

            // First throws when the configuration has no isSSD entry, and GetItemRecommendation
            // turns that into null. This lookup runs before the entry type is checked, so even a
            // non-registry entry needs the isSSD entry.
            var isSsd = _crawlerEntries.Where(d => d.Name == "isSSD").First();
            var reasons = "";
            if (entry is RegistryPerformanceEntry reg)
            {
                var items = reg.RegKeyItems;
                // Maps each flagged item to the value to write. The value keeps the type that was
                // read from the registry, either int 0 or string "0".
                var itemsToModify = new Dictionary<RegKeyItem, dynamic?>();
                foreach (var item in items.Where(r => r.KeyName.Equals("EnableSuperFetch") ||
                                                        r.KeyName.Equals("EnablePrefetcher")))
                {
                    // Matching items without a RegKey are skipped silently.
                    if (item?.RegKey != null)
                    {
                        var valObj = item.GetValue();

                        // Set when the current value differs from the recommended 0, as an int or
                        // as a string.
                        var valueDiffers = false;
                        if (valObj != null)
                        {
                            if (valObj is int val)
                            {
                                if (val != (int)recommendation.RecommendedValue)
                                {
                                    valueDiffers = true;
                                }
                            }
                            else if (valObj is string strVal && !strVal.Equals(recommendation.RecommendedValue.ToString()))
                            {
                                valueDiffers = true;
                            }
                            
                            // Flags the item on Windows 7 or 8.1 when its value differs from 0. A
                            // value of any type other than int or string leaves valueDiffers false
                            // and is never flagged. Add is safe here because this is the first
                            // branch to touch the item in this pass.
                            if ((WindowsVersionHelper.Version == WindowsVersion.Windows8_1 ||
                                 WindowsVersionHelper.Version == WindowsVersion.Windows7) && valueDiffers)
                            {
                                reasons = _language.GetTranslation("RecommendationProvider.Memory.Reason.Superfetch.OS");
                                if (valObj is int val1)
                                {
                                    if (val1 != (int)recommendation.RecommendedValue)
                                    {
                                        itemsToModify.Add(item, recommendation.RecommendedValue);
                                    }
                                }
                                else if (valObj is string strVal1 && !strVal1.Equals(recommendation.RecommendedValue.ToString()))
                                {
                                    itemsToModify.Add(item, recommendation.RecommendedValue.ToString());
                                }
                            }

                            // This branch writes through the indexer, so an item already added by
                            // the OS branch is overwritten rather than throwing, and the SSD
                            // reason replaces the OS reason. Example: on Windows 7 with isSSD true
                            // and EnablePrefetcher = 3, both branches run, the item ends up mapped
                            // to 0, and the reason is the SSD text.
                            if (isSsd.Value == true && valueDiffers)
                            {
                                reasons = _language.GetTranslation("RecommendationProvider.Memory.Reason.Superfetch.SSD");
                                if (valObj is int val2)
                                {
                                    if (val2 != (int)recommendation.RecommendedValue)
                                    {
                                        itemsToModify[item] = recommendation.RecommendedValue;
                                    }
                                }
                                else if (valObj is string strVal2 && !strVal2.Equals(recommendation.RecommendedValue.ToString()))
                                {
                                    itemsToModify[item] = recommendation.RecommendedValue.ToString();
                                }
                            }
                        }
                        else
                        {
                            // A key that has a RegKey but no value aborts the whole
                            // recommendation, discarding any items already collected from the
                            // other key.
                            return null;
                        }
                    }
                }

                // The map is empty when no value differs from 0, or when neither the OS condition
                // nor the isSSD condition holds, as on any other Windows version without isSSD.
                if (itemsToModify.Any() == false)
                    return null;

                // reasons holds the text of the last branch that flagged an item, so only one
                // reason is reported even when both keys are flagged.
                recommendation.ActionScope = new PerformanceActionScope
                {
                    Reason = reasons,
                    ActionSuggestion = RecommendationSuggestion.ChangeValue,
                    RecommendedValues = itemsToModify
                };
                return recommendation;
            }
            // Entries that are not registry entries produce no recommendation.
            return null;
        }


        /// <summary>
        /// Gets UnloadDll recommendation
        /// </summary>
        /// <param name="entry">Entry for what the recommendation is</param>
        /// <returns>A possibly not null recommendation</returns>
        private Recommendation? GetUnloadDllRecommendation(IPerformanceEntry entry)
        {
            // The target for AlwaysUnloadDLL is 1.
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance,
                RecommendedValue = 1
            };

            var reasons = "";
            if (entry is RegistryPerformanceEntry reg)
            {
                var items = reg.RegKeyItems;
                var itemsToModify = new Dictionary<RegKeyItem, dynamic?>();
                foreach (var item in items.Where(r => r.KeyName.Equals("AlwaysUnloadDLL")))
                {
                    // The memory check runs for each item, and only after RegKey is known to be
                    // non-null. Sizes are summed as ulong and divided by 1024³ with integer
                    // division. A total of 2.9 × 1024³ truncates to 2 and qualifies, while 3 ×
                    // 1024³ gives 3 and the item is skipped.
                    if (item?.RegKey != null && _infoController.GetMemory().Aggregate(0ul, (sum, memory) => sum + memory.Size) / (1024 * 1024 * 1024) <= 2)
                    {
                        // Unlike the other builders, a null value or a value of another type skips
                        // the item here instead of aborting the recommendation.
                        var currentValue = item?.GetValue();

                        if (currentValue is int value)
                        {
                            if (value != (int)recommendation.RecommendedValue)
                            {
                                reasons = _language.GetTranslation("RecommendationProvider.Memory.Reason.UnloadDLL");
                                itemsToModify.Add(item, recommendation.RecommendedValue);
                            }
                        }
                        else if (item?.GetValue() is string strValue)
                        {
                            try
                            {
                                // String values are parsed rather than compared as text, so "01"
                                // counts as 1 and is not flagged. The map stores int 1 even when
                                // the value read was a string.
                                int iVal = int.Parse(strValue);
                                if (iVal != (int)recommendation.RecommendedValue)
                                {
                                    reasons = _language.GetTranslation("RecommendationProvider.Memory.Reason.UnloadDLL");
                                    itemsToModify.Add(item, recommendation.RecommendedValue);
                                }
                            }
                            catch (FormatException fe)
                            {
                                // A string that is not a number is logged, the item is skipped,
                                // and the loop moves on to the next item.
                                _log?.Error("Parse: '" + strValue + "' results to FormatException", fe);
                            }
                            catch (Exception e)
                            {
                                _log?.Error(e);
                            }
                        }
                    }
                }

                // The map is empty when memory is above the limit, when the value already equals
                // 1, or when nothing parsed.
                if (itemsToModify.Any() == false)
                    return null;

                recommendation.ActionScope = new PerformanceActionScope
                {
                    Reason = reasons,
                    ActionSuggestion = RecommendationSuggestion.ChangeValue,
                    RecommendedValues = itemsToModify
                };
                return recommendation;
            }

            return null;
        }

        /// <summary>
        /// Gets DisablePagingExecutive recommendation
        /// </summary>
        /// <param name="entry">Entry for what the recommendation is</param>
        /// <returns>A possibly not null recommendation</returns>
        private Recommendation? GetDisablePagingExecutiveRecommendation(IPerformanceEntry entry)
        {
            // Unlike the prefetching builder, a missing isSSD entry yields null here instead of an
            // exception.
            var isSsd = _crawlerEntries.Where(d => d.Name == "isSSD").FirstOrDefault();
            if (isSsd != null)
            {
                // The target depends on isSSD: 0 when its value is true and 1 otherwise. Example:
                // isSSD true gives 0, and isSSD false gives 1.
                var recommendation = new PerformanceRecommendation(_appInfo)
                {
                    Name = entry.Name,
                    Category = RecommendationCategory.Performance,
                    RecommendedValue = isSsd.Value == true ? 0 : 1
                };
                if (entry is RegistryPerformanceEntry reg)
                {
                    var reasons = "";
                    var items = reg.RegKeyItems;
                    var itemsToModify = new Dictionary<RegKeyItem, dynamic?>();
                    foreach (var item in items.Where(r => r.KeyName.Equals("DisablePagingExecutive")))
                    {
                        if (item?.RegKey != null)
                        {
                            // Memory is summed again for every matching item. The same truncating
                            // division by 1024³ as in the unload builder applies, so only totals
                            // that truncate to 2 or less count as low memory.
                            ulong memSize = 0;
                            foreach (var memory in _infoController.GetMemory())
                            {
                                memSize += memory.Size;
                            }

                            if (memSize / (1024 * 1024 * 1024) <= 2)
                            {
                                var val = item.GetValue();

                                if (val != null)
                                {
                                    if (val is int intVal)
                                    {
                                        if (intVal != (int)recommendation.RecommendedValue)
                                        {
                                            reasons = _language.GetTranslation("RecommendationProvider.Memory.Reason.DisablePagingExecutive.LowMemory");
                                            itemsToModify.Add(item, recommendation.RecommendedValue);
                                        }
                                    }
                                    else if (val is string strVal)
                                    {
                                        // Strings are compared as text with the target, so "01"
                                        // differs from "1". The map stores the int target whatever
                                        // the type of the value read.
                                        if (strVal.Equals(recommendation.RecommendedValue.ToString()) == false)
                                        {
                                            reasons = _language.GetTranslation("RecommendationProvider.Memory.Reason.DisablePagingExecutive.LowMemory");
                                            itemsToModify.Add(item, recommendation.RecommendedValue);
                                        }
                                    }
                                }
                                else
                                {
                                    // A null value aborts the recommendation and drops anything
                                    // already collected.
                                    return null;
                                }
                            }

                            // This check runs independently of the memory check and writes through
                            // the indexer. On a system with isSSD true and low memory, the item is
                            // written twice with the same 0 and the SSD reason wins. Example:
                            // isSSD true, 4 × 1024³ memory and value 1; only this branch runs, and
                            // it maps the item to 0.
                            if (isSsd.Value == true)
                            {
                                var val = item.GetValue();

                                if (val != null)
                                {
                                    if (val is int intVal)
                                    {
                                        if (intVal != (int)recommendation.RecommendedValue)
                                        {
                                            reasons = _language.GetTranslation("RecommendationProvider.Memory.Reason.DisablePagingExecutive.SSD");
                                            itemsToModify[item] = recommendation.RecommendedValue;
                                        }
                                    }
                                    else if (val is string strVal)
                                    {
                                        if (strVal.Equals(recommendation.RecommendedValue.ToString()) == false)
                                        {
                                            reasons = _language.GetTranslation("RecommendationProvider.Memory.Reason.DisablePagingExecutive.SSD");
                                            itemsToModify[item] = recommendation.RecommendedValue;
                                        }
                                    }
                                }
                                else
                                {
                                    return null;
                                }
                            }
                        }
                    }

                    // When isSSD is false and memory exceeds the limit, neither branch runs.
                    // Example: isSSD false, 8 × 1024³ memory and value 0 yields null.
                    if (itemsToModify.Any() == false)
                        return null;

                    recommendation.ActionScope = new PerformanceActionScope
                    {
                        Reason = reasons,
                        ActionSuggestion = RecommendationSuggestion.ChangeValue,
                        RecommendedValues = itemsToModify
                    };
                    return recommendation;
                }
            }

            return null;
        }
    }
}
