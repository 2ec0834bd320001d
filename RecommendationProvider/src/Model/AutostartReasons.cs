/*
 * Fixed reason texts that label autostart findings: duplicate entries, leftover temporary entries,
 * too-frequent update checks and targets whose path is missing.
 */
namespace RecommendationProvider.Model
{
    public class AutostartReasons
    {
        public static readonly string AUTOSTART_DUPLICATE = "Autostart Duplicate";
        public static readonly string AUTOSTART_UNDELETED_TEMPORARY = "Undeleted temporary autostart entry";
        public static readonly string AUTOSTART_UPDATECHECK = "Update check is triggered too often ";
        public static readonly string AUTOSTART_DEADREFERENCE = "The target path does not exist";
    }
}
