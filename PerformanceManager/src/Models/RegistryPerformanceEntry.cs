using PerformanceManager.Enums;
using PerformanceManager.Helper;
using PerformanceManager.Interfaces;

using System.Collections.Generic;

namespace PerformanceManager.Models;

/// <summary>
/// A performance setting kept in one or more registry values.
/// </summary>
public class RegistryPerformanceEntry : IPerformanceEntry
{
    public string Name { get; }

    public PerformanceCategory Category { get; }

    public PerformanceIndicator Indicator { get; }

    public List<RegKeyItem> RegKeyItems { get; }

    public RegistryPerformanceEntry(PerformanceCategory category, PerformanceIndicator indicator, string name, List<RegKeyItem> regKeyItems)
    {
        Category = category;
        Indicator = indicator;
        Name = name;
        RegKeyItems = regKeyItems;
    }

    /// <summary>
    /// Writes the value into every item. A bool (the on/off switch) flips each item to the value
    /// SetValueHelper gives for it.
    /// </summary>
    public void Change(object value)
    {
        foreach (var item in RegKeyItems)
        {
            item.SetValue(value is bool ? SetValueHelper.GetToggleTargetValue(item) : value);
        }
    }
}
