/*
 * Binds an entry to the group-folder category under the current-user CLSID path, the same path
 * cloud providers use; only the category differs.
 */
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using ExplorerNavigationEditor.Helper;
using ExplorerNavigationEditor.Model.Enums;
using Microsoft.Win32;

namespace ExplorerNavigationEditor.Model.Entries
{
    public class GroupFolderEntry : ExplorerEntry
    {
        public GroupFolderEntry(string registryId, ILanguage language, IAbLog log) 
            : base(registryId, ExplorerCategory.GroupFolder, Registry.CurrentUser, RegistryPath.LIBRARY_GROUPFOLDER, language, log)
        {

        }
    }
}
