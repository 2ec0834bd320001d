/*
 * Turns performance entries into recommendations through the performance recommendation service.
 * Each recommendation is marked as ignored when its entry's name appears in the ignore list.
 * GetRecommendations reads the ignore list again for every batch. Single-entry calls made later
 * reuse that copy, or the copy read by the constructor if no batch has run yet. Names compare
 * ordinally and case-sensitively, and the flag is only ever set to true, never cleared.
 */
using AbCommons.Models;

using AbLanguage.Interface;

using AbLog.Commons.Interfaces;

using PerformanceManager.Interfaces;

using RecommendationProvider.Model;
using RecommendationProvider.Services.Performance;

using System.Collections.Generic;
using System.Linq;

namespace RecommendationProvider
{
    public class PerformanceRecommendationController
    {
        private readonly AppInformation _appInfo;
        private readonly PerformanceRecommendationService _service;
        private IgnoreList _ignoreList;

        public PerformanceRecommendationController(AppInformation appInfo, ILanguage language, IAbLog log)
        {
            _appInfo = appInfo;
            _service = new PerformanceRecommendationService(appInfo, language, log);
            _ignoreList = new IgnoreList(appInfo);
        }

        public IEnumerable<Recommendation> GetRecommendations(List<IPerformanceEntry> performanceEntries)
        {
            List<Recommendation> recommendations = new();
            if (performanceEntries != null)
            {
                _ignoreList = new IgnoreList(_appInfo);
                // Null entries are skipped, but a null recommendation from the service is still
                // added to the result as null.
                foreach (IPerformanceEntry performanceEntry in performanceEntries)
                {
                    if (performanceEntry != null)
                    {
                        Recommendation recommendation = GetRecommendation(performanceEntry);

                        recommendations.Add(CheckForIgnored(performanceEntry, recommendation, _ignoreList));
                    }
                }
            }

            return recommendations;
        }

        public Recommendation GetRecommendation(IPerformanceEntry entry)
        {
            Recommendation recommendation = _service.GetItemRecommendation(entry);

            return CheckForIgnored(entry, recommendation, _ignoreList);
        }

        private Recommendation CheckForIgnored(IPerformanceEntry entry, Recommendation recommendation, IgnoreList ignoreList)
        {
            if (recommendation != null)
            {
                // A null Entries collection counts as not ignored.
                if (ignoreList.Entries?.Any(i => i.Name == entry.Name) ?? false)
                {
                    recommendation.Ignore = true;
                }
            }

            return recommendation;
        }
    }
}
