/*
 * Plain data for an item that can be added to the sidebar; properties are set only inside this
 * assembly, through object initializers.
 */
using ExplorerNavigationEditor.Model.Enums;
using ExplorerNavigationEditor.Model.Interface;

namespace ExplorerNavigationEditor.Model.Candidates
{
    public class ExplorerCandidate : IExplorerCandidate
    {
        public string Name { get; internal set; }

        public string RegistryID { get; internal set; }

        public ExplorerCategory Category { get; internal set; }

        public ExplorerItemType EntryType { get; internal set; }
    }
}
