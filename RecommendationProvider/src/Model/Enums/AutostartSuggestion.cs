/*
 * Enumerates five suggested actions for an autostart, from deletion to delayed start.
 */
namespace RecommendationProvider.Model.Enums
{
    public enum AutostartSuggestion
    {
        Delete,
        Combine,
        Restructure,
        Deactivate,
        Delay_Autostart,
    }
}
