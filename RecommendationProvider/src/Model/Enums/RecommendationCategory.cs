namespace RecommendationProvider.Model.Enums
{
    /// <summary>
    /// Specifies the categories to which a recommendation can belong.
    /// </summary>
    public enum RecommendationCategory
    {
        /// <summary>
        /// The three areas advice can belong to; ignore entries match on this together with Name.
        /// </summary>
        Services,
        Autostart,
        Performance,
    }
}
