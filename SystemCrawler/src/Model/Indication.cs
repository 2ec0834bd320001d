namespace SystemCrawler.Model
{
    /// <summary>
    /// The source a <see cref="DiscoveryEntry"/> value was retrieved from. Service comes first, so
    /// the one default element of <c>new Indication[1]</c> in the service checks names it.
    /// </summary>
    public enum Indication
    {
        Service,
        Other,
        WMI,
        Autostart,
        Registry
    }
}
