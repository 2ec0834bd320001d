/*
 * Produces autostart recommendations from app information and a log that the constructor stores
 * once and every call reuses. One path registers candidates through a time dependency service, and
 * the other runs an analyzer over the given autostart entries and gathers its findings into one
 * list.
 */
using System.Collections.Generic;


using RecommendationProvider.Model;
using RecommendationProvider.Functions;
using TelriTec;
using TelriTec.Concepts;

namespace RecommendationProvider
{
    public class AutostartRecommendationController
    {
        private AbCommons.Models.AppInformation appInfo;
        private AbLog.Commons.Interfaces.IAbLog log;
        public AutostartRecommendationController(AbCommons.Models.AppInformation appInfo, AbLog.Commons.Interfaces.IAbLog log)
        {
            this.appInfo = appInfo;
            this.log = log;

        }

        public void registerAutostarts()
        {
            // A new service is built on each call, so this controller keeps no registration state
            // between calls.
            var timeDependencyService = new Services.Autostarts.TimeDependencyService(appInfo, log);
            timeDependencyService.registerCandidates();
        }

        public List<Recommendation> getAutostartRecommendations(List<AbStartup.Interfaces.IAutostartEntry> autostartEntries)
        {
            List<Recommendation> list = new List<Recommendation>();

            // Each call builds its own analyzer over the entries it is given.
            var analyzer = new Services.AutostartRecommendationAnalyzer(appInfo, autostartEntries, log);

            // The result lists duplicates first, then undeleted run-once entries, then dead
            // references.
            list.AddRange(analyzer.GetDuplicates());
            list.AddRange(analyzer.GetUndeletedRunOnceEntries());
            list.AddRange(analyzer.GetDeadReferences());

            return list;
        }

        public Recommendation getRecommendation(AbStartup.Interfaces.IAutostartEntry autostart)
        {

            return null;
        }
    }
}
