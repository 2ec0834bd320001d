/*
 * Performance recommendation whose target value is held as object and raises PropertyChanged when
 * set. The managers store values such as 5000, "N" or a service start type in it, so readers must
 * cast to the type the producing manager used.
 */
using AbCommons.Models;
using PerformanceManager.Interfaces;
using System.ComponentModel;

namespace RecommendationProvider.Model
{
    public class PerformanceRecommendation : Recommendation
    {
        private readonly AppInformation _appInfo;
        private object _recommendedValue;
        public PerformanceRecommendation(AppInformation appInfo)
        {
            _appInfo = appInfo;
        }
        public object RecommendedValue
        {
            get => _recommendedValue;
            set => SetProperty(ref _recommendedValue, value);
        }

        /// <summary>
        /// Same ignore toggle as the other recommendation types, but the ignore-list item takes its
        /// name from the given entry rather than from this recommendation's Name.
        /// </summary>
        public void IgnoreItem(IPerformanceEntry entry)
        {
            var ignoreList = new IgnoreList(_appInfo);
            IgnoreListItem item = new()
            {
                Name = entry.Name,
                Category = Category,
                IsIgnored = !Ignore
            };
            if (!Ignore)
            {
                ignoreList.AddItem(item);
                Ignore = true;
            }
            else
            {
                ignoreList.RemoveItem(item);
                Ignore = false;
            }
        }
    }
}
