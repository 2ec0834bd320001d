/*
 * Names every performance setting, grouped by blank lines; PerformanceController builds one entry
 * per member in this same order and gives each group one category.
 */
namespace PerformanceManager.Enums
{
    /// <summary>
    /// One member per performance setting; the controller builds one entry for each.
    /// </summary>
    public enum PerformanceIndicator
    {
        /// <summary>
        /// This first group is SystemStart in the controller, although System comes first in
        /// PerformanceCategory.
        /// </summary>
        ForceClosingOfProcesses,
        BootFileDefragmentation,
        ClosingTaskTime,

        SystemMenuShowDelay,
        WinEventLog,
        WinEventLogFilter,
        WindowsRecall,

        Prefetching,
        UnloadDLL,
        DisablePagingExecutive,

        NetworkMapping,
        NoNetCrawling,
        MaximumConnection,

        NtfsDisable8Dot3Name,
        NtfsShortcutSearch,
        NtfsDisableAccessTimeUpdate,

        /// <summary>
        /// Theme is the one member here that is a Windows service instead of registry values.
        /// </summary>
        SmoothTaskbar,
        MinMaximizingAnimations,
        MouseCursorShadow,
        MovingContent,
        Theme,
        WindowsDesignProfile,
    }
}
