namespace RecommendationProvider.Model.Enums
{
    /// <summary>
    /// Specifies suggestions for how to deal with certain recommendations.
    /// </summary>
    public enum RecommendationSuggestion
    {
        /// <summary>
        /// General ways to act on advice; Delete also appears among the autostart suggestions.
        /// </summary>
        ChangeServiceStartType,
        Delete,
        ChangeValue,
    }
}
