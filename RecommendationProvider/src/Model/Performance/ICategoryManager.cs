using PerformanceManager.Interfaces;

namespace RecommendationProvider.Model.Performance
{
    /// <summary>
    /// Each category manager provides recommendations for performance entries.
    /// </summary>
    internal interface ICategoryManager
    {
        /// <summary>
        /// Gets a recommendation for an item.
        /// </summary>
        /// <param name="entry">The <see cref="IPerformanceEntry"/> to examine.</param>
        /// <returns>A recommendation. It may be empty in case nothing needs to be recommended on that item.</returns>
        Recommendation GetItemRecommendation(IPerformanceEntry entry);
    }
}
