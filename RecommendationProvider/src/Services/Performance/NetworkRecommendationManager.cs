/*
 * Builds network-related registry recommendations. GetItemRecommendation dispatches by indicator,
 * and each builder filters the entry's registry items by key name and compares the stored value
 * with a fixed target. A recommendation is returned only when at least one item needs a new value.
 * The mapping and crawling builders require an exact match with 1 and abandon the result when a
 * value is missing. The connection builder treats a missing or empty value as needing the target
 * 128, and flags its second key only when that key is below 128. Any exception is logged and
 * yields null.
 */
using AbCommons.Models;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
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
    /// Manager for network performance recommendations
    /// </summary>
    internal class NetworkRecommendationManager : ICategoryManager
    {
        /// <summary>
        /// ApplicationInformation
        /// </summary>
        private readonly AppInformation _appInfo;

        /// <summary>
        /// Logger
        /// </summary>
        private readonly IAbLog _log;

        /// <summary>
        /// Language instance
        /// </summary>
        private readonly ILanguage _language;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="appInfo">ApplicationInformation</param>
        public NetworkRecommendationManager(AppInformation appInfo, ILanguage language, IAbLog log)
        {
            _log = log;
            _language = language;
            _appInfo = appInfo;
        }

        /// <summary>
        /// Gets the recommendation for a specific item
        /// </summary>
        /// <param name="entry">The item for which recommendation should be determined</param>
        /// <returns>The recommendation for the provided item</returns>
        public Recommendation? GetItemRecommendation(IPerformanceEntry entry)
        {
            // Any exception from a builder, including a missing connection key, is logged and the
            // method returns null. Indicators without a case also return null.
            try
            {
                switch (entry.Indicator)
                {
                    case PerformanceIndicator.NetworkMapping:
                        return GetNetworkMappingRecommendation(entry);
                    case PerformanceIndicator.NoNetCrawling:
                        return GetNoNetRecommendation(entry);
                    case PerformanceIndicator.MaximumConnection:
                        return GetMaxConnectionRecommendation(entry);
                }
            }
            catch (Exception e)
            {
                _log?.Error(e);
            }

            return null;
        }
        /// <summary>
        /// Gets Network Mapping recommendation
        /// </summary>
        /// <param name="entry">Entry for what the recommendation is</param>
        /// <returns>A possibly not null recommendation</returns>
        private Recommendation? GetNetworkMappingRecommendation(IPerformanceEntry entry)
        {
            // LinkResolveIgnoreLinkInfo is flagged unless it already equals 1.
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
                foreach (var item in items.Where(r => r.KeyName.Equals("LinkResolveIgnoreLinkInfo")))
                {
                    // Matching items without a RegKey are skipped.
                    if (item?.RegKey != null)
                    {
                        var currentValue = item.GetValue();

                        if (currentValue != null)
                        {
                            if (currentValue is int value)
                            {
                                if (value != (int)recommendation.RecommendedValue)
                                {
                                    reasons = _language.GetTranslation("RecommendationProvider.Network.Reason.NetworkMapping");
                                    itemsToModify.Add(item, recommendation.RecommendedValue);
                                }
                            }
                            else if (currentValue is string strValue)
                            {
                                if (strValue.Equals(recommendation.RecommendedValue.ToString()) == false)
                                {
                                    reasons = _language.GetTranslation("RecommendationProvider.Network.Reason.NetworkMapping");
                                    // A string value keeps its type, so the map stores "1" rather
                                    // than int 1 and the new value has the same type as the one
                                    // read.
                                    itemsToModify.Add(item, recommendation.RecommendedValue.ToString());
                                }
                            }
                        }
                        else
                        {
                            // A key with no value returns null at once, discarding anything
                            // collected from earlier matching items.
                            return null;
                        }
                    }
                }

                // The map is empty when every matching item already holds 1, has no RegKey, or
                // holds a value that is neither int nor string.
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
        /// Gets NoNetCrawling recommendation
        /// </summary>
        /// <param name="entry">Entry for what the recommendation is</param>
        /// <returns>A possibly not null recommendation</returns>
        private Recommendation? GetNoNetRecommendation(IPerformanceEntry entry)
        {
            // Uses the same comparison as the network mapping builder, applied to NoNetCrawling
            // with target 1, including the early null on a missing value.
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
                foreach (var item in items.Where(r => r.KeyName.Equals("NoNetCrawling")))
                {
                    if (item?.RegKey != null)
                    {
                        var currentValue = item.GetValue();

                        if (currentValue != null)
                        {
                            if (currentValue is int value)
                            {
                                if (value != (int)recommendation.RecommendedValue)
                                {
                                    reasons = _language.GetTranslation("RecommendationProvider.Network.Reason.NoNetCrawling");
                                    itemsToModify.Add(item, recommendation.RecommendedValue);
                                }
                            }
                            else if (currentValue is string strValue)
                            {
                                if (strValue.Equals(recommendation.RecommendedValue.ToString()) == false)
                                {
                                    reasons = _language.GetTranslation("RecommendationProvider.Network.Reason.NoNetCrawling");
                                    itemsToModify.Add(item, recommendation.RecommendedValue.ToString());
                                }
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                }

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
        /// Flags MaxConnectionsPerServer unless it equals 128 exactly, and flags
        /// MaxConnectionsPer1_0Server only when it is below 128. Both keys may end up in the same
        /// recommendation and share one reason text.
        /// </summary>
        private Recommendation? GetMaxConnectionRecommendation(IPerformanceEntry entry)
        {
            // The target 128 applies to both keys.
            var recommendation = new PerformanceRecommendation(_appInfo)
            {
                Name = entry.Name,
                Category = RecommendationCategory.Performance,
                RecommendedValue = 128
            };

            var reasons = "";
            if (entry is RegistryPerformanceEntry reg)
            {
                var items = reg.RegKeyItems;
                var itemsToModify = new Dictionary<RegKeyItem, dynamic?>();
                // First throws when either key is absent from the entry. The exception reaches
                // GetItemRecommendation, which logs it and returns null, so both keys must be
                // present for any result.
                var item1 = items.Where(r => r.KeyName.Equals("MaxConnectionsPerServer")).First();
                var item2 = items.Where(r => r.KeyName.Equals("MaxConnectionsPer1_0Server")).First();

                if (item1?.RegKey != null)
                {
                    var currentValue = item1.GetValue();

                    if (currentValue != null)
                    {
                        if (currentValue is int value)
                        {
                            // Any value other than 128 is flagged, including higher ones, so 256
                            // would be set back to 128.
                            if (value != (int)recommendation.RecommendedValue)
                            {
                                reasons = _language.GetTranslation("RecommendationProvider.Network.Reason.MaxConnection");
                                itemsToModify.Add(item1, recommendation.RecommendedValue);
                            }
                        }
                        else if (currentValue is string strValue)
                        {
                            if (strValue.Equals(recommendation.RecommendedValue.ToString()) == false)
                            {
                                reasons = _language.GetTranslation("RecommendationProvider.Network.Reason.MaxConnection");
                                // A string value keeps its type in the map, as "128".
                                itemsToModify.Add(item1, recommendation.RecommendedValue.ToString());
                            }
                        }
                    }
                    else
                    {
                        // Unlike the other builders, a missing value does not abort the
                        // recommendation; the key is scheduled to be set to int 128.
                        reasons = _language.GetTranslation("RecommendationProvider.Network.Reason.MaxConnection");
                        itemsToModify.Add(item1, recommendation.RecommendedValue);
                    }
                }

                if (item2?.RegKey != null)
                {
                    var currentValue = item2.GetValue();

                    if (currentValue != null)
                    {
                        if (currentValue is int intVal)
                        {
                            // Only values below the target are flagged, so 127 becomes 128 while
                            // 200 stays as it is.
                            if (intVal < (int)recommendation.RecommendedValue)
                            {
                                reasons = _language.GetTranslation("RecommendationProvider.Network.Reason.MaxConnection");
                                itemsToModify.Add(item2, recommendation.RecommendedValue);
                            }
                        }
                        else if (currentValue is string stringVal)
                        {
                            // Null or empty text is treated like a missing value and scheduled to
                            // be set to 128.
                            if (string.IsNullOrEmpty(stringVal) == false)
                            {
                                try
                                {
                                    // As for an int value, only values below 128 are flagged,
                                    // e.g. "64" is flagged and "200" is kept.
                                    if (int.Parse(stringVal) < (int)recommendation.RecommendedValue)
                                    {
                                        reasons = _language.GetTranslation("RecommendationProvider.Network.Reason.MaxConnection");
                                        itemsToModify.Add(item2, recommendation.RecommendedValue);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A non-numeric string is logged at Info level and the second
                                    // key is left unflagged.
                                    _log?.Info(e);
                                }
                            }
                            else
                            {
                                reasons = _language.GetTranslation("RecommendationProvider.Network.Reason.MaxConnection");
                                itemsToModify.Add(item2, recommendation.RecommendedValue);
                            }
                        }
                    }
                    else
                    {
                        reasons = _language.GetTranslation("RecommendationProvider.Network.Reason.MaxConnection");
                        // A missing value is scheduled to be set to int 128.
                        itemsToModify.Add(item2, recommendation.RecommendedValue);
                    }
                }

                // The map is empty only when the first key equals 128, has no RegKey, or holds
                // another type, and the second key is likewise missing a RegKey, holds another
                // type, is at least 128, or does not parse.
                if (itemsToModify.Any() == false)
                    return null;

                // The reason text is the same for both keys, so it does not say which key was
                // flagged.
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
    }
}
