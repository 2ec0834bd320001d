using DorraVik.Model;
using DorraVik.Model.Enums;

using PerformanceManager.Enums;
using PerformanceManager.Interfaces;

namespace PerformanceManager.Models;

/// <summary>
/// A performance setting that is a Windows service's start type.
/// </summary>
public class WindowsServiceEntry : IPerformanceEntry
{
    public string Name { get; }

    public PerformanceCategory Category { get; }

    public PerformanceIndicator Indicator { get; }

    /// <summary>
    /// The service; null when it could not be read.
    /// </summary>
    public WindowsService WindowsService { get; }

    public WindowsServiceEntry(PerformanceCategory category, PerformanceIndicator indicator, string name, WindowsService windowsService)
    {
        Category = category;
        Indicator = indicator;
        Name = name;
        WindowsService = windowsService;
    }

    /// <summary>
    /// Takes a start type, or a bool from the on/off switch (on: automatic, off: disabled).
    /// </summary>
    public void Change(object value)
    {
        if (value is bool on)
        {
            value = on ? ServiceStartType.Automatic : ServiceStartType.Disabled;
        }
        if (value is ServiceStartType startType)
        {
            WindowsService?.ChangeStartMode(startType);
        }
    }
}
