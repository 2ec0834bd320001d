/*
 * Selects the listing, candidate set and registry location SidebarService uses.
 */
namespace ExplorerNavigationEditor.Model.Enums
{
    public enum ExplorerCategory
    {
        Favourites = 0,
        CloudProvider = 1,
        GroupFolder = 2
    }
}
