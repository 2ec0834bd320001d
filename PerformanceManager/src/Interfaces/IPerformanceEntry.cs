using PerformanceManager.Enums;

namespace PerformanceManager.Interfaces
{
    /// <summary>
    /// One performance setting as the screens, the recommendations and the backups see it.
    /// </summary>
    public interface IPerformanceEntry
    {
        /// <summary>
        /// The translated name; recommendations and backups find the entry by it.
        /// </summary>
        string Name { get; }

        PerformanceCategory Category { get; }

        PerformanceIndicator Indicator { get; }

        /// <summary>
        /// Applies a new value to the setting.
        /// </summary>
        void Change(object value);
    }
}
