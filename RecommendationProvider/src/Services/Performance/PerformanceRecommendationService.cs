/*
 * Routes a performance entry to a category manager chosen by entry.Category and returns that
 * manager's result. A new manager is created on every call, so any setup work a manager does
 * repeats for each entry. For example, the system manager loads crawler configuration in its
 * constructor. Entries whose category has no case get null.
 */
using System.Text.Json;
using AbCommons.Models;
using PerformanceManager.Enums;
using PerformanceManager.Interfaces;
using PerformanceManager.Models;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Enums;
using RecommendationProvider.Model.Performance;
using System;
using SystemCrawler;
using SystemCrawler.Model;

namespace RecommendationProvider.Services.Performance
{
    internal class PerformanceRecommendationService
    {
        private readonly AppInformation _appInfo;
        private readonly AbLanguage.Interface.ILanguage _language;
        private readonly AbLog.Commons.Interfaces.IAbLog _log;
        public PerformanceRecommendationService(AppInformation appInfo, AbLanguage.Interface.ILanguage language, AbLog.Commons.Interfaces.IAbLog log)
        {
            _language = language;
            _log = log;
            _appInfo = appInfo;
        }

        /// <summary>
        /// Return Recommendation for given Entry
        /// </summary>
        internal Recommendation GetItemRecommendation(IPerformanceEntry entry)
        {
            // Each manager receives the same app information, language and log that this service
            // was built with.
            ICategoryManager performanceCatManager;
            switch (entry.Category)
            {
                case PerformanceCategory.SystemStart:
                    performanceCatManager = new SystemStartRecommendationManager(_appInfo, _language, _log);
                    break;
                case PerformanceCategory.System:
                    performanceCatManager = new SystemRecommendationManager(_appInfo, _language, _log);
                    break;
                case PerformanceCategory.Memory:
                    performanceCatManager = new MemoryRecommendationManager(_appInfo, _language, _log);
                    break;
                case PerformanceCategory.Network:
                    performanceCatManager = new NetworkRecommendationManager(_appInfo, _language, _log);
                    break;
                case PerformanceCategory.Ntfs:
                    performanceCatManager = new NtfsRecommendationManager(_appInfo, _language, _log);
                    break;
                case PerformanceCategory.Visual:
                    performanceCatManager = new VisualRecommendationManager(_appInfo, _language, _log);
                    break;
                // Unknown categories return null without creating a manager.
                default: //No Category
                    return null;
            }

            // Null is a normal result here: the shown managers return it both when no change is
            // needed and after logging an error.
            return performanceCatManager.GetItemRecommendation(entry);
        }
    }
}
