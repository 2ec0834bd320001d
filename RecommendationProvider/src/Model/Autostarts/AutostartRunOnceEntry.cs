using System;
using System.Text.Json.Serialization;

namespace RecommendationProvider.Model.Autostarts
{
    /// <summary>
    /// This class represents a Runonceentry in the registry as well as additional data like
    /// the first time the entry was checked.
    /// </summary>
    public class AutostartRunOnceEntry
    {
        /// <summary>
        /// Gets the name of the runonce registry entry.
        /// </summary>
        [JsonPropertyName(nameof(Name))]
        public string Name { get; internal set; }

        /// <summary>
        /// Gets the registry key containing the name and commandline for the runonce key.
        /// </summary>
        [JsonPropertyName(nameof(RegKey))]
        public string RegKey { get; internal set; }

        /// <summary>
        /// Gets the DateTime when the entry was examined the first time.
        /// </summary>
        [JsonPropertyName(nameof(FirstCheck))]
        public DateTime FirstCheck { get; internal set; }
    }
}
