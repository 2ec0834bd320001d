/*
 * Marks a candidate as a cloud provider; SidebarService picks its create branch by this type.
 */
using ExplorerNavigationEditor.Model.Enums;
using ExplorerNavigationEditor.Model.Interface;

namespace ExplorerNavigationEditor.Model.Candidates
{
    public class CloudProviderCandidate : ExplorerCandidate
    {
        public CloudProviderCandidate()
        { }
    }
}
