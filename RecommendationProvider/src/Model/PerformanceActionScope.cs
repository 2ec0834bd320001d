/*
 * Action scope for performance changes: maps each registry item to the value it should receive.
 */
using PerformanceManager.Models;

using System.Collections.Generic;

namespace RecommendationProvider.Model
{
    public class PerformanceActionScope : RecommendedActionScope
    {
        public Dictionary<RegKeyItem, object> RecommendedValues { get; internal set; }
    }
}
