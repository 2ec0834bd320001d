/*
 * Binds an entry to the cloud-provider category and the current-user CLSID path; the base
 * constructor opens, or creates, the key at that path plus the ID.
 */
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using ExplorerNavigationEditor.Helper;
using ExplorerNavigationEditor.Model.Enums;
using Microsoft.Win32;

namespace ExplorerNavigationEditor.Model.Entries
{
    public class CloudProviderEntry : ExplorerEntry
    {
        public CloudProviderEntry(string registryId, ILanguage language, IAbLog log)
            : base(registryId, ExplorerCategory.CloudProvider, Registry.CurrentUser, RegistryPath.CLOUDPROVIDER_ENTRIES, language, log)
        {
        }
    }
}
