/*
 * Binds an entry to the favourites category and the local-machine Namespace path, so without write
 * access to that hive it falls back to a read-only key.
 */
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using ExplorerNavigationEditor.Helper;
using ExplorerNavigationEditor.Model.Enums;
using Microsoft.Win32;

namespace ExplorerNavigationEditor.Model.Entries
{
    public class FavoriteEntry : ExplorerEntry
    {
        public FavoriteEntry(string registryId, ILanguage language, IAbLog log)
            : base(registryId, ExplorerCategory.Favourites, Registry.LocalMachine, RegistryPath.FAVORITE_ENTRIES, language, log)
        {
        }
    }
}
