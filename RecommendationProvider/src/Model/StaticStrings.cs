/*
 * File names for the ignore list and the persisted RunOnce first-check times.
 */
namespace RecommendationProvider.Model
{
    public class StaticStrings
    {
        public static readonly string IgnoreListFile = "IgnoreList.json";
        public static readonly string RunOnceJSONFileName = "TimeCheck.json";
    }
}
