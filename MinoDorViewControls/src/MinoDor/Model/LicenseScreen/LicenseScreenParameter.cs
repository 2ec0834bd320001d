using System.Windows;
using AbCommons.Models;

namespace MinoDor.Model.LicenseScreen
{
    /// <summary>
    /// What the licence screen and the licence notification show: the product, the days left of its trial and,
    /// optionally, the page the Buy button opens instead of the offer page.
    /// </summary>
    public class LicenseScreenParameter
    {
        public AppInformation AppInformation { get; set; }

        public int DaysLeft { get; set; }

        public string OverrideWebsiteLink { get; set; }

        public WindowStartupLocation WindowStartupLocation { get; set; }
    }
}
