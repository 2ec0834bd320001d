namespace SystemCrawler.Model
{
    /// <summary>
    /// A Class for the contained data sets
    /// </summary>
    public class DiscoveryEntry
    {
        /// <summary>
        /// The name of the Attribute
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The indications showing from which method the corresponding value was retrieved
        /// </summary>
        public Indication[] Indication { get; set; }

        /// <summary>
        /// The retrieved value
        /// </summary>
        public bool? Value { get; set; }

        /// <summary>
        /// True if the value could not be retrieved and therefore is statically loaded
        /// </summary>
        public bool IsStatic { get; set; }
    }
}
