/*
 * Marks a candidate as a favourite, added under the local-machine Namespace key.
 */
using ExplorerNavigationEditor.Model.Enums;
using ExplorerNavigationEditor.Model.Interface;

namespace ExplorerNavigationEditor.Model.Candidates
{
    public class FavoriteCandidate : ExplorerCandidate
    {
        public FavoriteCandidate()
        { }
    }
}
