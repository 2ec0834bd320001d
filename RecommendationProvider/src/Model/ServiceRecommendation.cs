/*
 * Recommendation for a Windows service. It holds the suggested start type and whether the
 * service's running state should be flipped, plus the app information used for the ignore list.
 */
using AbCommons.Models;
using DorraVik.Model.Enums;

namespace RecommendationProvider.Model
{
    public class ServiceRecommendation : Recommendation
    {
        private readonly AppInformation _appInfo;
        public ServiceRecommendation(AppInformation appInfo)
        {
            _appInfo = appInfo;
        }

        /// <summary>
        /// The recommended Starttype for this service
        /// </summary>
        public ServiceStartType StartTypeSuggestion { get; internal set; }
        /// <summary>
        /// Start a disabled service or stop an enabled service
        /// </summary>
        public bool ChangeCurrentState { get; internal set; }

        /// <summary>
        /// Flips Ignore and records the change in the ignore list, keyed by Name and Category. It
        /// adds the item when it was not ignored and removes it when it was.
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
