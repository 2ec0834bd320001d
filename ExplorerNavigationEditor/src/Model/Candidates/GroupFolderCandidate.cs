/*
 * Marks a candidate as a group folder, toggled through its current-user pin value.
 */
using ExplorerNavigationEditor.Model.Enums;
using ExplorerNavigationEditor.Model.Interface;

namespace ExplorerNavigationEditor.Model.Candidates
{
    public class GroupFolderCandidate : ExplorerCandidate
    {
        public GroupFolderCandidate()
        { }
    }
}
