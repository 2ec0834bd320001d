namespace DorraVik.Model.Enums
{
    /// <summary>
    /// How a Windows service starts. <see cref="AutomaticWithDelay"/> is another name of
    /// <see cref="AutomaticDelayedStart"/>.
    /// </summary>
    public enum ServiceStartType
    {
        Automatic,
        AutomaticDelayedStart,
        AutomaticWithDelay = AutomaticDelayedStart,
        Manual,
        Disabled
    }
}
