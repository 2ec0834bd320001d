/*
 * Names the 21 views, from Dashboard to ExplorerEditor, as plain enum members numbered 0 to 20 in
 * declaration order, so reordering them changes their numbers.
 */
namespace PCFresh.ViewModel.ViewModels
{
    public enum View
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
        Manual,
        ExplorerEditor
    }
}
