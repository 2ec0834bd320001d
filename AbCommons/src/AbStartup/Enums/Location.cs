namespace AbStartup.Enums
{
    /// <summary>
    /// Where an autostart entry is kept.
    /// </summary>
    public enum Location
    {
        REGISTRY,
        AUTOSTARTFOLDER,
        TASKSCHEDULER
    }
}
