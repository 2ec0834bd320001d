/*
 * Gathers service and autostart recommendations for the caller. Service recommendations come from
 * the crawler configuration, loaded once in the constructor, plus a Windows default set built
 * fresh on each call. The comparison service then keeps only those whose installed service has a
 * start mode different from the suggestion. Autostart recommendations come from a new analyzer
 * over the supplied entries, and each one is flagged against the ignore list.
 */
using AbCommons.Models;

using AbLanguage.Interface;

using AbLog.Commons.Interfaces;

using DorraVik.Model;

using AbStartup.Interfaces;

using RecommendationProvider.Model;
using RecommendationProvider.Services;
using RecommendationProvider.Services.Autostarts;

using SystemCrawler;
using SystemCrawler.Model;

using System.Collections.Generic;
using System.Linq;

namespace RecommendationProvider
{
    /// <summary>
    /// Builds service and autostart recommendations from the crawler configuration, Windows
    /// defaults and the ignore list, read again for each batch of autostart recommendations.
    /// </summary>
    public class RecommendationController
    {
        private readonly List<DiscoveryEntry> _crawlerEntities;
        private readonly ServiceRecommendationCreator _creator;
        private readonly AppInformation _appInformation;
        private IgnoreList _ignoreList;
        private readonly IAbLog _log;

        public RecommendationController(AppInformation appinfo, ILanguage language, IAbLog log)
        {
            _appInformation = appinfo;
            _log = log;
            _creator = new ServiceRecommendationCreator(_appInformation);
            // The crawler configuration is read only here, so later calls do not see changes made
            // to it after construction.
            _crawlerEntities = new SystemCrawlerController(appinfo, language, log).LoadConfiguration();
            _ignoreList = new IgnoreList(appinfo);
        }

        public void RegisterAutostarts()
        {
            // A new time dependency service is made on each call and is not kept.
            TimeDependencyService candidateService = new(_appInformation, _log);
            candidateService.RegisterCandidates();
        }

        public List<Recommendation> GetRecommendations(List<WindowsService> services)
        {
            // Holds one array per crawler entry, with the Windows defaults added last, so the
            // comparison sees them in configuration order.
            List<Recommendation[]> multipleRecommendations = new();

            foreach (DiscoveryEntry entity in _crawlerEntities)
            {
                Recommendation[] serviceRecommendations = _creator.GetServiceRecommendation(entity);
                multipleRecommendations.Add(serviceRecommendations);
            }
            WindowsRecommendationService winService = new(_appInformation);
            multipleRecommendations.Add(winService.WindowsRecommendations.ToArray());

            RecommendationComparisonService comparisonService = new(_appInformation);
            return comparisonService.CompareRecommendation(services, multipleRecommendations).ToList();
        }

        public List<Recommendation> GetAutostartRecommendations(List<IAutostartEntry> autostartEntries)
        {
            List<Recommendation> recommendations = new();
            AutostartRecommendationAnalyzer analyzer = new(_appInformation, autostartEntries, _log);
            _ignoreList = new IgnoreList(_appInformation);

            // Results are concatenated as duplicates, then undeleted run-once entries, then dead
            // references, and one entry can appear in more than one group.
            recommendations.AddRange(analyzer.GetDuplicates());
            recommendations.AddRange(analyzer.GetUndeletedRunOnceEntries());
            recommendations.AddRange(analyzer.GetDeadReferences());

            foreach (var recommendation in recommendations)
            {
                recommendation.Ignore = CheckForIgnoredItem(recommendation);
            }

            return recommendations;
        }

        /// <summary>
        /// Searches crawler entries in configuration order and returns the first recommendation
        /// whose name matches the service, ignoring case. A crawler entry therefore wins over a
        /// Windows default of the same name. Unlike GetRecommendations, no start-mode comparison or
        /// ignore flag is applied, and null means no match was found anywhere.
        /// </summary>
        public Recommendation GetRecommendation(WindowsService service)
        {
            foreach (DiscoveryEntry entity in _crawlerEntities)
            {
                Recommendation[] serviceRecommendations = _creator.GetServiceRecommendation(entity);
                Recommendation foundRecommendation = null;

                // A recommendation with a null Name is passed over; other exceptions from the
                // lookup are swallowed so the remaining crawler entries are still searched.
                try
                {
                    foundRecommendation = serviceRecommendations.FirstOrDefault(r => string.Equals(r.Name, service.Name, System.StringComparison.OrdinalIgnoreCase));
                }
                catch
                { }

                if (foundRecommendation != null)
                {
                    return foundRecommendation;
                }
            }

            WindowsRecommendationService winService = new(_appInformation);
            return winService.WindowsRecommendations.FirstOrDefault(r => r.Name.Equals(service.Name, System.StringComparison.OrdinalIgnoreCase));
        }

        private bool CheckForIgnoredItem(Recommendation entry)
        {
            // This is an ordinal, case-sensitive name match, unlike the case-insensitive match the
            // comparison service uses for services; a null Entries collection means not ignored.
            return _ignoreList.Entries?.Any(x => x.Name == entry.Name) ?? false;
        }
    }
}
