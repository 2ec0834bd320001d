using PerformanceManager.Interfaces;
using RecommendationProvider.Model;

namespace RecommendationProvider.Services.Performance
{
    internal partial class VisualRecommendationManager
    {
        /// <summary>
        /// Recommends the value "1" (shadow shown) for the cursor shadow's DefaultApplied value.
        /// </summary>
        private Recommendation GetMouseCursorShadowRecommendation(IPerformanceEntry entry)
        {
            return GetDefaultRecommendation(entry, "DefaultApplied", "1");
        }
    }
}
