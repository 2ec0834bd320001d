/*
 * Builds performance recommendations for three NTFS registry indicators, with
 * GetItemRecommendation choosing a builder from the entry's Indicator. Each builder reads the
 * matching named values from a RegistryPerformanceEntry and compares each value with a target. It
 * collects every mismatching item into a dictionary that maps the item to its target. A
 * recommendation with a ChangeValue action scope is returned only when that dictionary is
 * non-empty; otherwise the result is null. Translated reasons come from the language service, and
 * facts about the disk and operating system come from an info controller created in the
 * constructor.
 */
using AbCommons.Models;
using TelriTec;
using Microsoft.Win32;
using PerformanceManager.Enums;
using PerformanceManager.Interfaces;
using PerformanceManager.Models;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Enums;
using RecommendationProvider.Model.Performance;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RecommendationProvider.Services.Performance
{
    /// <summary>
    /// Handles the recommendation for Ntfs entries
    /// </summary>
    internal class NtfsRecommendationManager : ICategoryManager
    {
        /// <summary>
        /// Created once per manager; the builders below use it only for the first logical disk's
        /// file system and the operating system's build number.
        /// </summary>
        private readonly AbInfoController _infoController;
        private readonly AppInformation _appInfo;
        private readonly AbLog.Commons.Interfaces.IAbLog _log;
        private readonly AbLanguage.Interface.ILanguage _language;
        public NtfsRecommendationManager(AppInformation appInfo, AbLanguage.Interface.ILanguage language, AbLog.Commons.Interfaces.IAbLog log)
        {
            _log = log;
            _appInfo = appInfo;
            _language = language;
            _infoController = new AbInfoController(language, log);
        }

        /// <summary>
        /// Indicators other than the three NTFS ones fall through the switch and return null. Any
        /// exception that escapes a builder, such as a parse failure, is logged and also yields
        /// null.
        /// </summary>
        public Recommendation GetItemRecommendation(IPerformanceEntry entry)
        {
            try
            {
                switch (entry.Indicator)
                {
                    case PerformanceIndicator.NtfsDisable8Dot3Name:
                        return this.GetDot3NameRecommendation(entry);
                    case PerformanceIndicator.NtfsShortcutSearch:
                        return this.GetShortcutSearchRecommendation(entry);
                    case PerformanceIndicator.NtfsDisableAccessTimeUpdate:
                        return this.GetAccessTimeEntryRecommendation(entry);
                }
            }
            catch (Exception ex)
            {
                // The log may be null, and in that case the exception is discarded without a
                // trace.
                _log?.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Target is 1 for every NtfsDisable8dot3NameCreation item. An item with a null RegKey is
        /// skipped. A null value, or a value that is neither int nor string, abandons the whole
        /// recommendation with null, even if earlier items were already flagged.
        /// </summary>
        private Recommendation GetDot3NameRecommendation(IPerformanceEntry entry)
        {
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance,
                RecommendedValue = 1
            };
            var reason = "";
            // Only registry-backed entries are handled; any other entry type yields null.
            var reg = entry as RegistryPerformanceEntry;
            if (reg != null)
            {
                var items = reg.RegKeyItems;
                var itemsToModify = new Dictionary<RegKeyItem, object>();
                // KeyName is matched with case-sensitive Equals, so a differently cased name is
                // ignored.
                foreach (var regKeyItem in items.Where(r => r.KeyName.Equals("NtfsDisable8dot3NameCreation")))
                {
                    if (regKeyItem?.RegKey != null)
                    {
                        var value = regKeyItem.GetValue();
                        if (value != null)
                        {
                            if (value is int i)
                            {
                                // RecommendedValue is stored as object, so it is unboxed back to
                                // int for the comparison; a value already at 1 needs no change.
                                if (i == (int)recommendation.RecommendedValue)
                                    continue;
                                reason = _language.GetTranslation("RecommendationProvider.Ntfs.Reason.Dot3Name");
                                // Reason is overwritten on each mismatch, so all flagged items
                                // share one reason string.
                                itemsToModify.Add(regKeyItem, recommendation.RecommendedValue);
                            }
                            else if (value is string s)
                            {
                                // "1" is skipped and "0" is flagged for change to 1. A non-numeric
                                // string makes int.Parse throw, and GetItemRecommendation logs
                                // that and returns null.
                                if (int.Parse(s) == (int)recommendation.RecommendedValue)
                                    continue;
                                reason = _language.GetTranslation("RecommendationProvider.Ntfs.Reason.Dot3Name");
                                itemsToModify.Add(regKeyItem, recommendation.RecommendedValue);
                            }
                            else
                                return null;
                        }
                        else
                            return null;
                    }
                    else continue;
                }

                // An empty dictionary means every readable item already matches, so there is
                // nothing to recommend.
                if (!itemsToModify.Any())
                    return null;

                // RecommendedValues maps each flagged registry item to the value it should be set
                // to.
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
        /// Target is 1 for both NoResolveTrack and NoResolveSearch. Unlike the other builders, each
        /// item has its own try/catch, so a failure on one item is logged and the loop moves on to
        /// the next. A null value still returns null for the whole entry, because the return inside
        /// try exits the method.
        /// </summary>
        private Recommendation GetShortcutSearchRecommendation(IPerformanceEntry entry)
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
                var currentValue = 0;
                foreach (var regKeyItem in items.Where(r => r.KeyName.Equals("NoResolveTrack") || r.KeyName.Equals("NoResolveSearch")))
                {
                    try
                    {
                        // The value is read only when the first logical disk's file system is
                        // NTFS (compared case-insensitively, WMI says "NTFS"); on any other disk
                        // every item is skipped and null is returned. An empty disk list throws
                        // here and is caught per item.
                        if (regKeyItem?.RegKey != null && _infoController.GetLogicalDisks()[0].FileSystem.Equals("NTFS", StringComparison.OrdinalIgnoreCase))
                        {
                            var value = regKeyItem.GetValue();
                            if (value == null)
                                return null;

                            // A value of any other type leaves currentValue holding the previous item's
                            // value (or 0 for the first item), which is then compared as if it
                            // were read.
                            if (value is int i)
                            {
                                currentValue = i;
                            }
                            else if (value is string s)
                            {
                                currentValue = int.Parse(s);
                            }

                            if (currentValue == (int)recommendation.RecommendedValue)
                                continue;

                            // For a stored 0 this logs "shortcutSearchRecommendation is 1 but
                            // actual value is 0".
                            _log?.Info($"shortcutSearchRecommendation is {recommendation.RecommendedValue} but actual value is {currentValue}");
                            reason = _language.GetTranslation("RecommendationProvider.Ntfs.Reason.ShortcutSearch");
                            itemsToModify.Add(regKeyItem, recommendation.RecommendedValue);
                        }

                    }
                    catch (Exception ex)
                    {
                        _log?.Error(ex);
                    }
                }

                // When no item is flagged (all matched, were skipped, or threw), no recommendation
                // is made.
                if (!itemsToModify.Any())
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
        /// Target for NtfsDisableLastAccessUpdate depends on the operating system's build number,
        /// which is queried again for each matching item. There is no local try/catch, so parse
        /// errors reach GetItemRecommendation. A null value returns null for the whole entry.
        /// </summary>
        private Recommendation GetAccessTimeEntryRecommendation(IPerformanceEntry entry)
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
                var currentValue = 0;
                foreach (var regKeyItem in items.Where(r => r.KeyName.Equals("NtfsDisableLastAccessUpdate")))
                {
                    if (regKeyItem?.RegKey != null)
                    {
                        var value = regKeyItem.GetValue();
                        if (value == null)
                            return null;

                        if (value is int i)
                        {
                            currentValue = i;
                        }
                        else if (value is string s)
                        {
                            currentValue = int.Parse(s);
                        }

                        // From build 17134 on, the target is the DWORD 0x80000001, which reads
                        // back as a negative int. A non-numeric build number throws and is caught
                        // by the caller.
                        if (int.Parse(_infoController.GetOperatingSystem().BuildNumber) >= 17134)
                        {
                            // This overwrites RecommendedValue on the shared recommendation
                            // object. Both the stored target and the equality check use this bit
                            // pattern, so a current value read as the same negative int is
                            // skipped.
                            recommendation.RecommendedValue = unchecked((int)0x80000001);
                            if (currentValue == (int)recommendation.RecommendedValue)
                                continue;
                            reason = _language.GetTranslation("RecommendationProvider.Ntfs.Reason.AccessTimeEntrySSD");
                            itemsToModify.Add(regKeyItem, recommendation.RecommendedValue);
                        }
                        else
                        {
                            // On lower builds the target is reset to 1, the same as the other NTFS
                            // settings.
                            recommendation.RecommendedValue = 1;
                            if (currentValue == (int)recommendation.RecommendedValue)
                                continue;
                            // Both branches use the same translated reason.
                            reason = _language.GetTranslation("RecommendationProvider.Ntfs.Reason.AccessTimeEntrySSD");
                            itemsToModify.Add(regKeyItem, recommendation.RecommendedValue);
                        }
                    }
                }

                // As in the other builders, an empty dictionary yields null.
                if (!itemsToModify.Any())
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
    }
}
