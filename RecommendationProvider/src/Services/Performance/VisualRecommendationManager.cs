/*
 * Evaluates visual-effect performance settings. GetItemRecommendation dispatches six indicators.
 * Registry-backed ones compare one named value, read as text, against a target string through
 * GetDefaultRecommendation. Theme instead checks a Windows service's start type through
 * GetServiceDefaultRecommendation. A recommendation is returned only when the current state
 * differs from the target; matching, unsupported or unreadable entries give null. The
 * design-profile target depends on flags from the crawler configuration, which the constructor
 * loads once.
 */
using AbCommons.Models;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using DorraVik.Model.Enums;
using Microsoft.Win32;
using PerformanceManager.Enums;
using PerformanceManager.Interfaces;
using PerformanceManager.Models;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Enums;
using SystemCrawler.Model;


using System.Collections.Generic;
using System.Linq;

using RecommendationProvider.Model.Performance;

namespace RecommendationProvider.Services.Performance
{
    internal partial class VisualRecommendationManager : ICategoryManager
    {
        private readonly AppInformation _appInfo;
        private readonly SystemCrawler.SystemCrawlerController _crawler;
        private readonly List<DiscoveryEntry> _crawlerEntries;
        private readonly IAbLog _log;
        private readonly ILanguage _language;

        internal VisualRecommendationManager(AppInformation appInfo, ILanguage language, IAbLog log)
        {
            _log = log;
            _language = language;
            _appInfo = appInfo;
            _crawler = new SystemCrawler.SystemCrawlerController(appInfo, language, log);
            // This list is read once here and backs every design-profile decision of this
            // instance.
            _crawlerEntries = _crawler.LoadConfiguration();
        }
        #region Impementation of ICategoryManager
        public Recommendation GetItemRecommendation(IPerformanceEntry entry)
        {
            try
            {
                // Unhandled indicators return null. Exceptions, including one from a null entry,
                // are logged by message only and also return null.
                switch (entry.Indicator)
                {
                    case PerformanceIndicator.SmoothTaskbar:
                        return GetSmoothTaskbarRecommendation(entry);
                    case PerformanceIndicator.MinMaximizingAnimations:
                        return GetMinMaximizingAnimationRecommendation(entry);
                    case PerformanceIndicator.MouseCursorShadow:
                        return GetMouseCursorShadowRecommendation(entry);
                    case PerformanceIndicator.MovingContent:
                        return GetMovingContentRecommendation(entry);
                    case PerformanceIndicator.Theme:
                        return GetThemeRecommendation(entry);
                    case PerformanceIndicator.WindowsDesignProfile:
                        return GetWindowsDesignProfileRecommendation(entry);
                }
            }
            catch (System.Exception caughtEx)
            {
                _log.Error(caughtEx.Message);
            }
            return null;
        }
        #endregion
        /// <summary>
        /// The taskbar, min/max animation and moving-content settings all target the string "1".
        /// </summary>
        private Recommendation GetSmoothTaskbarRecommendation(IPerformanceEntry entry)
        {
            return GetDefaultRecommendation(entry, "TaskbarAnimations", "1");
        }
        private Recommendation GetMinMaximizingAnimationRecommendation(IPerformanceEntry entry)
        {
            return GetDefaultRecommendation(entry, "MinAnimate", "1");
        }
        private Recommendation GetMovingContentRecommendation(IPerformanceEntry entry)
        {
            return GetDefaultRecommendation(entry, "DragFullWindows", "1");
        }
        private Recommendation GetThemeRecommendation(IPerformanceEntry entry)
        {
            // Theme is judged by its service's start type, with Automatic recommended.
            return GetServiceDefaultRecommendation(entry, ServiceStartType.Automatic);
        }
        private Recommendation GetWindowsDesignProfileRecommendation(IPerformanceEntry entry)
        {
            // Filters the crawler list to the five design-profile flags and walks them in list
            // order; the first one whose Value is true returns at once.
            foreach (var discoveryEntry in _crawlerEntries.Where(x => x.Name.Equals("hasDesignPerformanceHigh")
            || x.Name.Equals("hasDesignPerformanceMidHigh")
            || x.Name.Equals("hasDesignPerformanceMidLow")
            || x.Name.Equals("hasDesignPerformanceLow")
            || x.Name.Equals("hasDesignPerformanceAuto")))
            {
                // Every flag leads to the same target "1", so only whether some flag is true
                // matters, not which one.
                if (discoveryEntry.Name.Equals("hasDesignPerformanceHigh"))
                {
                    if (discoveryEntry.Value == true)
                    {
                        return GetDefaultRecommendation(entry, "VisualFXSetting", "1");
                    }
                }
                if (discoveryEntry.Name.Equals("hasDesignPerformanceMidHigh"))
                {
                    if (discoveryEntry.Value == true)
                    {
                        return GetDefaultRecommendation(entry, "VisualFXSetting", "1");
                    }
                }
                if (discoveryEntry.Name.Equals("hasDesignPerformanceMidLow"))
                {
                    if (discoveryEntry.Value == true)
                    {
                        return GetDefaultRecommendation(entry, "VisualFXSetting", "1");
                    }
                }
                if (discoveryEntry.Name.Equals("hasDesignPerformanceLow"))
                {
                    if (discoveryEntry.Value == true)
                    {
                        return GetDefaultRecommendation(entry, "VisualFXSetting", "1");
                    }
                }
                if (discoveryEntry.Name.Equals("hasDesignPerformanceAuto"))
                {
                    if (discoveryEntry.Value == true)
                    {
                        return GetDefaultRecommendation(entry, "VisualFXSetting", "1");
                    }
                }
            }
            // Reached only when no design entry is true. The recommended value is then "0", the
            // optimal setting Windows chooses itself.
            return GetDefaultRecommendation(entry, "VisualFXSetting", "0");
        }
        /// <summary>
        /// Shared registry check: finds the item named keyname (case-sensitive), reads its data as
        /// text and compares it with recommendedValue by ordinal string equality.
        /// </summary>
        private Recommendation GetDefaultRecommendation(IPerformanceEntry entry, string keyname, string recommendedValue)
        {
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance,
                RecommendedValue = ""
            };
            string reason = "";
            string currentValue = "";
            if (entry is RegistryPerformanceEntry reg)
            {
                var allItems = reg.RegKeyItems;
                Dictionary<RegKeyItem, object> itemsToModify = [];
                // FirstOrDefault gives null when no item has that name, and currentValue then
                // stays empty.
                var currentRegItem = allItems.FirstOrDefault(r => r.KeyName.Equals(keyname));
                if (currentRegItem?.RegKey != null)
                {
                    var val = currentRegItem.GetValue();
                    if (val != null)
                    {
                        // DWORD data becomes its decimal text. A stored 1 therefore equals "1" and
                        // needs no change, while a stored 0 differs and yields a recommendation
                        // mapping the item to "1".
                        currentValue = val as string ?? val.ToString();
                    }
                }

                recommendation.RecommendedValue = recommendedValue;
                // An item without a registry key, or with null data, leaves currentValue empty.
                // That never equals a non-empty target, so it is reported as a change.
                if (!currentValue.Equals((string)recommendation.RecommendedValue))
                {
                    reason = _language.GetTranslation("RecommendationProvider.Visualisation.Reason.Default");
                    itemsToModify.Add(currentRegItem, recommendation.RecommendedValue);
                }
                else
                {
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
        /// <summary>
        /// Service variant that judges only WindowsServiceEntry values. RecommendedValue becomes
        /// the boxed start type. The scope carries no RecommendedValues map, so the target is found
        /// only in RecommendedValue.
        /// </summary>
        private Recommendation GetServiceDefaultRecommendation(IPerformanceEntry entry, ServiceStartType recommendedStarttype)
        {
            // RecommendedValue starts as an empty string and is replaced only for service entries.
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance,
                RecommendedValue = ""
            };
            if (entry is WindowsServiceEntry serviceEntry)
            {
                recommendation.RecommendedValue = recommendedStarttype;
                // Equals on the boxed enum is true only for the same enum value. A null
                // WindowsService yields null here, which counts as different and produces a
                // recommendation.
                if (!recommendation.RecommendedValue.Equals(serviceEntry.WindowsService?.SelectedStartMode))
                {
                    string reason = _language.GetTranslation("RecommendationProvider.Visualisation.Reason.Default");
                    recommendation.ActionScope = new PerformanceActionScope
                    {
                        Reason = reason,
                        ActionSuggestion = RecommendationSuggestion.ChangeValue
                    };
                    return recommendation;
                }
            }
            return null;
        }
    }
}
