/*
 * Forwards each sidebar request to one SidebarService built in the constructor from the same
 * language and logger, and keeps no state or checks of its own. The listing calls take a category
 * and give null for a value outside the three declared ones. Create takes a candidate and returns
 * an entry, and remove does the reverse, so one call's result can be passed to the other to undo
 * it.
 */
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using ExplorerNavigationEditor.Model.Enums;
using ExplorerNavigationEditor.Model.Interface;
using System.Collections.Generic;

namespace ExplorerNavigationEditor
{
    public class NavigationEditorController
    {
        private readonly SidebarService _explorerService;

        public NavigationEditorController(ILanguage language, IAbLog log)
        {
            _explorerService = new SidebarService(language, log);
        }

        public List<IExplorerEntry> GetCurrentSidebarEntries(ExplorerCategory type)
        {
            return _explorerService.GetCurrentEntries(type);
        }
        public List<IExplorerCandidate> GetSideBarCandidates(ExplorerCategory type)
        {
            return _explorerService.GetCandidates(type);
        }

        public IExplorerEntry CreateSidebarEntry(IExplorerCandidate candidate)
        {
            return _explorerService.CreateEntry(candidate);
        }

        public IExplorerCandidate RemoveSidebarEntry(IExplorerEntry entry)
        {
            return _explorerService.RemoveEntry(entry);
        }


        public List<IExplorerEntry> GetCloudStorageEntries()
        {
            return null;
        }
    }
}
