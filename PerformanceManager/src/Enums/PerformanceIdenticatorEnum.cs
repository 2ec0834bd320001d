/*
 * Declares identifiers for performance settings: one full enum and three smaller ones grouping
 * some of its names by area, each numbered separately from zero.
 */
namespace PerformanceManager.Enums
{
    /// <summary>
    /// Values are implicit and follow declaration order, so ForceClosing is 0 and DesignProfile is
    /// 21; inserting a member shifts all later values.
    /// </summary>
    public enum PerformanceIdenticator
    {
        ForceClosing,

        BootFileDefragmentation,

        CloseCrashedTask,

        Prefetching,
        UnloadDLLs,

        DisablePagingExecutive,

        NetworkMapping,

        NoNetCrawling,
        SimultanousDownloads,

        Dot3NameCreationEntry,

        ShortcutSearch,

        AccessTime,
        MenuDelay,

        WindowsEventLog,
        WindowsEventLogFilter,

        SmoothTaskbar,
        MinMaximizingAnimation,
        MouseCursorShadow,
        MovingContent,
        Aero,
        WindowsDesign,
        DesignProfile,
    }

    public enum VisualEffectsPerformanceEnum
    {
        /// <summary>
        /// SmoothTaskbar is 0 here but 15 in PerformanceIdenticator, so integer casts between these
        /// enums do not match names.
        /// </summary>
        SmoothTaskbar,
        MinMaximizingAnimation,
        MouseCursorShadow,
        MovingContent,
        Aero,
        WindowsDesign,
        DesignProfile,
    }

    public enum SystemPerformanceEnum
    {
        MenuDelay,

        WindowsEventLog,
        WindowsEventLogFilter,
    }

    public enum SystemStartPerformanceEnum
    {
        BootFileDefragmentation,

        CloseCrashedTask,
        /// <summary>
        /// No PerformanceIdenticator member has this name.
        /// </summary>
        ForceClosingService,
    }
}
