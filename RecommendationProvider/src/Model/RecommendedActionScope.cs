using RecommendationProvider.Model.Enums;

namespace RecommendationProvider.Model
{
    /// <summary>
    /// Base action data shared by the recommendation kinds. The setters are internal, so only this
    /// assembly fills it in.
    /// </summary>
    public class RecommendedActionScope
    {
        /// <summary>
        /// The Suggestions that have been checked and are suggested for changes
        /// </summary>
        public RecommendationSuggestion ActionSuggestion { get; internal set; }
        /// <summary>
        /// Describes, why this Entry is determined as bad.
        /// </summary>
        public string Reason { get; internal set; }
    }
}
