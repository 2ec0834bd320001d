/*
 * Ignore-list entry serialized to JSON; the attributes fix each key to the exact property name
 * regardless of serializer naming policy.
 */
using RecommendationProvider.Model.Enums;

using System.Text.Json.Serialization;

namespace RecommendationProvider.Model
{
    public class IgnoreListItem
    {
        [JsonPropertyName("Name")]
        public string Name { get; set; }
        [JsonPropertyName("Category")]
        public RecommendationCategory Category { get; set; }
        [JsonPropertyName("IsIgnored")]
        public bool IsIgnored { get; set; }
    }
}
