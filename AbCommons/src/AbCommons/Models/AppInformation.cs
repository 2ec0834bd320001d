namespace AbCommons.Models
{
    /// <summary>
    /// The identity of the running product: used for its data folders, the user-agent header and the licence routes.
    /// </summary>
    public class AppInformation
    {
        public int AppId { get; set; }
        public string AppName { get; set; }
        public double Version { get; set; }
        public string PromoTag { get; set; }
        public string CompanyName { get; set; }
        public string Title { get; set; }
    }
}
