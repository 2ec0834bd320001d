/*
 * Names every view the application can switch to; the ViewChanged delegate carries one alongside a
 * fullscreen flag and a parameter.
 */
namespace PCFresh.Model.Enums;

public enum PcfView
{
    Dashboard,
    Settings,
    Backup,
    PowerNow,
    Performance,
    Services,
    Adjustments,
    MiniTools,
    Autorun,
    AutorunCreate,
    SystemInformation,
    OpenWithList,
    DiskspaceConsumption,
    Assistant,
    MemoryOptimization,
    SetLoginInformation,
    ErrorPage,
    SMARTdata,
    Help,
    ExplorerEditor,
    Developer
}
