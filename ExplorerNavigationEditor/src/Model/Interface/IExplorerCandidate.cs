/*
 * Read-only view of an addable item; RemoveEntry returns one so it can be re-added.
 */
using ExplorerNavigationEditor.Model.Enums;

namespace ExplorerNavigationEditor.Model.Interface
{
    public interface IExplorerCandidate
    {
        string Name { get; }

        string RegistryID { get; }

        ExplorerCategory Category { get; }

        ExplorerItemType EntryType { get; }
    }
}
