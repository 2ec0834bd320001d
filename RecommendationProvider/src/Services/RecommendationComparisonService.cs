/*
 * Filters service recommendations against the services actually installed and flags those on the
 * ignore list. Each input array may mix recommendation kinds, but only service recommendations are
 * considered, and null arrays are skipped. A recommendation survives only if a service with its
 * name exists and that service's current start mode differs from the suggested one. The ignore
 * list is read once per instance, when it is constructed.
 */
using AbCommons.Models;

using DorraVik.Model;
using DorraVik.Model.Enums;

using PerformanceManager.Interfaces;

using RecommendationProvider.Model;

using System;
using System.Collections.Generic;
using System.Linq;

namespace RecommendationProvider.Services
{
    public class RecommendationComparisonService
    {
        private readonly IgnoreList _ignoreList;

        public RecommendationComparisonService(AppInformation appInfo)
        {
            _ignoreList = new IgnoreList(appInfo);
        }

        public IEnumerable<Recommendation> CompareRecommendation(List<WindowsService> currentServices, List<Recommendation[]> recommendations)
        {
            List<Recommendation> realRecommendations = new();

            foreach (Recommendation[] recomms in recommendations)
            {
                IEnumerable<ServiceRecommendation> serviceRecommendations = recomms?.OfType<ServiceRecommendation>() ?? Enumerable.Empty<ServiceRecommendation>();
                foreach (ServiceRecommendation recomm in serviceRecommendations)
                {
                    // There is no service for the service crawler entry. Service names, the names
                    // of their registry keys, compare case-insensitively.
                    WindowsService service = currentServices.FirstOrDefault(s => string.Equals(s.Name, recomm.Name, StringComparison.OrdinalIgnoreCase));
                    // Recommendations for services that are not installed are dropped. A
                    // recommendation naming a service in several arrays can be returned more than
                    // once, in input order.
                    if (service != null)
                    {
                        // A service already set to the suggested start mode produces nothing,
                        // since there is no change to recommend.
                        if (service.StartMode != recomm.StartTypeSuggestion)
                        {
                            // The ignore check uses the installed service's name, which equals the
                            // recommendation name here (ignoring case).
                            recomm.Ignore = IsIgnored(service);

                            realRecommendations.Add(recomm);
                        }
                    }
                }
            }

            return realRecommendations;
        }

        /// <summary>
        /// Accepts either an installed service, matched ignoring case, or a performance entry,
        /// matched ordinally and case-sensitively. Any other object, or a null Entries collection,
        /// gives false.
        /// </summary>
        private bool IsIgnored(object obj)
        {
            if (_ignoreList.Entries != null)
            {
                foreach (IgnoreListItem entry in _ignoreList.Entries)
                {
                    if (obj is WindowsService service && string.Equals(entry.Name, service.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    else if (obj is IPerformanceEntry performanceEntry && entry.Name == performanceEntry.Name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
