/*
 * Recommendation for a single autostart entry. It carries the suggestion, an optional disable date
 * and an optional replacement entry. It also keeps the app information needed to record an ignore
 * choice.
 */
using AbCommons.Models;
using AbStartup.Interfaces;
using RecommendationProvider.Model.Enums;
using System;

namespace RecommendationProvider.Model
{
    public class AutostartRecommendation : Recommendation
    {
        private readonly AppInformation _appInfo;

        public AutostartSuggestion Suggestion { get; internal set; }
        /// <summary>
        /// When != null: Disabled since this date
        /// </summary>
        public DateTime? DisabledSince { get; internal set; }
        /// <summary>
        /// When != null: A suggested replacement-service for using AbStartup.ExecutionController Start()
        /// </summary>
        public IAutostartEntry SuggestedAutostart { get; internal set; }

        public Type Type { get; internal set; }
        public AutostartRecommendation(AppInformation appInfo)
        {
            _appInfo = appInfo;
        }

        /// <summary>
        /// Toggles the ignore state and mirrors it in the ignore list built from the app
        /// information. An item that is not yet ignored is added with IsIgnored true, and an
        /// ignored one is removed with IsIgnored false. The list item is keyed by this
        /// recommendation's Name and Category, and setting Ignore raises PropertyChanged.
        /// </summary>
        public void IgnoreItem()
        {
            var ignoreList = new IgnoreList(_appInfo);
            IgnoreListItem item = new()
            {
                Name = Name,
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
