namespace PowerNow.Model
{
    /// <summary>
    /// The state of the PowerNow mode: whether it is on, and whether it was switched automatically.
    /// </summary>
    public class PowerNowConfiguration
    {
        public bool IsActive { get; set; }
        public bool IsAuto { get; set; }
    }
}
