/*
 * Three kinds of performance setting, numbered 0 to 2 in declaration order.
 */
namespace PCFresh.Model.Enums
{
    public enum PerformanceSettingsEnum
    {
        Multivalue,
        OnOff,
        Service
    }
}
