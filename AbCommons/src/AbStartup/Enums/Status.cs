namespace AbStartup.Enums
{
    /// <summary>
    /// Whether an autostart entry starts with Windows. No source records a delay, so no entry is read as
    /// <see cref="Delayed"/>, and asking an entry for it leaves the entry as it is.
    /// </summary>
    public enum Status
    {
        Activated,
        Deactivated,
        Delayed
    }
}
