using System.Text.Json.Serialization;

namespace RecommendationProvider.Model.Autostarts
{
    /// <summary>
    /// Autostart advice for an entry stored in the registry; RegistryPath is set only from within
    /// this assembly.
    /// </summary>
    public class AutostartRegistryRecommendation : AutostartRecommendation
    {
        public AutostartRegistryRecommendation(AbCommons.Models.AppInformation appInfo) : base(appInfo)
        {
        }

        /// <summary>
        /// Gets or sets the registry path of this autostart.
        /// </summary>
        public string RegistryPath { get; internal set; }
    }
}
