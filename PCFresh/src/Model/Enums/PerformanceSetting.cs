/*
 * Three kinds of performance setting: multi-valued, on/off, or service-based.
 */
namespace PCFresh.Model.Enums;

public enum PerformanceSetting
{
    Multivalue,
    OnOff,
    Service
}
