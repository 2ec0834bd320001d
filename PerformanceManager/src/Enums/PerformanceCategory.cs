namespace PerformanceManager.Enums
{
    /// <summary>
    /// The group a performance setting belongs to. MemoryOptimization, NTFS and Visualisation are
    /// other names of Memory, Ntfs and Visual (same values).
    /// </summary>
    public enum PerformanceCategory
    {
        System,
        SystemStart,
        Memory,
        Network,
        Ntfs,
        Visual,

        MemoryOptimization = Memory,
        NTFS = Ntfs,
        Visualisation = Visual,
    }
}
