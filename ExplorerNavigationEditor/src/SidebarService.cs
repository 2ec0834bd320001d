/*
 * Reads and changes which items Windows Explorer shows in its navigation pane by working directly
 * on the registry. Favourites are the brace-wrapped subkeys of the local-machine MyComputer
 * Namespace key, and they are added or removed by creating or deleting that subkey. Cloud
 * providers and the library group folder live under the current user's Classes CLSID key and are
 * switched through their System.IsPinnedToNameSpaceTree value. Every public call branches on the
 * category enum or on the runtime candidate or entry type, and nothing is cached between calls.
 */
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using ExplorerNavigationEditor.Helper;
using ExplorerNavigationEditor.Model.Candidates;
using ExplorerNavigationEditor.Model.Entries;
using ExplorerNavigationEditor.Model.Enums;
using ExplorerNavigationEditor.Model.Interface;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExplorerNavigationEditor
{
    public class SidebarService
    {
        private readonly ILanguage _language;
        private readonly IAbLog _log;
        /// <summary>
        /// Maps item types to registry IDs for candidates and for filtering the listings; each
        /// entry builds its own helper rather than sharing this one.
        /// </summary>
        private readonly IdAllocationHelper _allocationHelper;

        public SidebarService(ILanguage language, IAbLog log)
        {
            _language = language;
            _log = log;
            _allocationHelper = new IdAllocationHelper(language);
        }

        /// <summary>
        /// A category value outside the three declared ones, for example one cast from an int,
        /// gives null.
        /// </summary>
        public List<IExplorerEntry> GetCurrentEntries(ExplorerCategory type)
        {
            switch (type)
            {
                case ExplorerCategory.Favourites:
                    return GetCurrentFavorites();
                case ExplorerCategory.CloudProvider:
                    return GetCurrentCloudProvider();
                case ExplorerCategory.GroupFolder:
                    return GetCurrentGroupFolders();
                default:
                    return null;
            }
        }

        public List<IExplorerCandidate> GetCandidates(ExplorerCategory type)
        {
            switch (type)
            {
                case ExplorerCategory.Favourites:
                    return GetFavoriteCandidates();
                case ExplorerCategory.CloudProvider:
                    return GetCloudProviderCandidates();
                case ExplorerCategory.GroupFolder:
                    return GetGroupFolderCandidates();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Lists favourites in the order the registry returns subkey names. The Namespace key must
        /// exist: OpenSubKey's result is used directly, and registry errors reach the caller.
        /// </summary>
        private List<IExplorerEntry> GetCurrentFavorites()
        {
            List<IExplorerEntry> explorerFavorites = new List<IExplorerEntry>();
            foreach (var subKeyName in Registry.LocalMachine.OpenSubKey(RegistryPath.FAVORITE_ENTRIES).GetSubKeyNames())
            {
                // Keeps only names wrapped in braces, the CLSID form; {ABC} passes, while a name
                // without braces is skipped.
                if (subKeyName.StartsWith("{") && subKeyName.EndsWith("}"))
                {
                    // Each FavoriteEntry tries to open its key for writing under
                    // HKEY_LOCAL_MACHINE; without the rights it logs and keeps a read-only key,
                    // and IsWritable shows which happened.
                    explorerFavorites.Add(new FavoriteEntry(subKeyName, _language, _log));
                }
            }
            return explorerFavorites;
        }

        /// <summary>
        /// Offers the same seven folders on every call, with no check against the current
        /// favourites, so a folder already listed is offered again.
        /// </summary>
        private List<IExplorerCandidate> GetFavoriteCandidates()
        {
            return new List<IExplorerCandidate>()
            {
                new FavoriteCandidate()
                {
                   // The language extension yields null when the ILanguage is not the concrete
                   // Language type, so Name can be null here.
                   Name = _language.GetTranslation("ExplorerEditor.FavoriteName.Images"),
                   RegistryID = _allocationHelper.GetID(ExplorerItemType.Images),
                   Category = ExplorerCategory.Favourites,
                   EntryType = ExplorerItemType.Images
                },
                new FavoriteCandidate()
                {
                   Name = _language.GetTranslation("ExplorerEditor.FavoriteName.Desktop"),
                   RegistryID = _allocationHelper.GetID(ExplorerItemType.Desktop),
                   Category = ExplorerCategory.Favourites,
                   EntryType = ExplorerItemType.Desktop
                },
                new FavoriteCandidate()
                {
                   Name = _language.GetTranslation("ExplorerEditor.FavoriteName.Documents"),
                   RegistryID = _allocationHelper.GetID(ExplorerItemType.Documents),
                   Category = ExplorerCategory.Favourites,
                   EntryType = ExplorerItemType.Documents
                },
                new FavoriteCandidate()
                {
                   Name = _language.GetTranslation("ExplorerEditor.FavoriteName.Downloads"),
                   RegistryID = _allocationHelper.GetID(ExplorerItemType.Downloads),
                   Category = ExplorerCategory.Favourites,
                   EntryType = ExplorerItemType.Downloads
                },
                new FavoriteCandidate()
                {
                   Name = _language.GetTranslation("ExplorerEditor.FavoriteName.Music"),
                   RegistryID = _allocationHelper.GetID(ExplorerItemType.Music),
                   Category = ExplorerCategory.Favourites,
                   EntryType = ExplorerItemType.Music
                },
                new FavoriteCandidate()
                {
                   Name = _language.GetTranslation("ExplorerEditor.FavoriteName.Videos"),
                   RegistryID = _allocationHelper.GetID(ExplorerItemType.Videos),
                   Category = ExplorerCategory.Favourites,
                   EntryType = ExplorerItemType.Videos
                },
                new FavoriteCandidate()
                {
                   Name = _language.GetTranslation("ExplorerEditor.FavoriteName.DrawingObjects"),
                   RegistryID = _allocationHelper.GetID(ExplorerItemType.DrawObjects),
                   Category = ExplorerCategory.Favourites,
                   EntryType = ExplorerItemType.DrawObjects
                }
            };
        }

        /// <summary>
        /// A provider key that is gone, or whose pin value is missing or not a DWORD, counts as
        /// unpinned; any other registry failure, such as a key that may not be read, yields null
        /// instead of a partial list.
        /// </summary>
        private List<IExplorerEntry> GetCurrentCloudProvider()
        {
            try
            {
                List<IExplorerEntry> entries = new List<IExplorerEntry>();
                // A missing CLSID root leaves the list empty rather than null.
                RegistryKey cloudProvider = Registry.CurrentUser.OpenSubKey(RegistryPath.CLOUDPROVIDER_ENTRIES);

                if (cloudProvider != null)
                {
                    // OneDrive, DropBox and Creative Cloud, the providers offered as candidates, are read back.
                    foreach (var subKeyName in cloudProvider.GetSubKeyNames().Where(x => x.Equals(_allocationHelper.GetID(ExplorerItemType.OneDrive), StringComparison.OrdinalIgnoreCase) ||
                         x.Equals(_allocationHelper.GetID(ExplorerItemType.DropBox), StringComparison.OrdinalIgnoreCase) ||
                         x.Equals(_allocationHelper.GetID(ExplorerItemType.CreativeCloud), StringComparison.OrdinalIgnoreCase)).ToList())
                    {
                        // A missing key or pin value, or one that is not a DWORD, counts as not pinned.
                        if (cloudProvider.OpenSubKey(subKeyName)?.GetValue("System.IsPinnedToNameSpaceTree", 0) is 1)
                        {
                            // The pin was read through a read-only handle; the entry reopens the
                            // same key for writing, and RemoveEntry later uses that handle to
                            // reset the pin.
                            entries.Add(new CloudProviderEntry(subKeyName, _language, _log));
                        }
                    }
                }

                return entries;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Offers a provider only when its CLSID key exists under the current user, whatever its
        /// pin state, so a pinned provider is offered too. Its name is a fixed string, not a
        /// translation.
        /// </summary>
        private List<IExplorerCandidate> GetCloudProviderCandidates()
        {
            try
            {
                List<IExplorerCandidate> candidates = new List<IExplorerCandidate>();

                var oneDrive = new CloudProviderCandidate()
                {
                    Name = "OneDrive",
                    RegistryID = _allocationHelper.GetID(ExplorerItemType.OneDrive),
                    Category = ExplorerCategory.CloudProvider,
                    EntryType = ExplorerItemType.OneDrive
                };

                var dropBox = new CloudProviderCandidate()
                {
                    Name = "DropBox",
                    RegistryID = _allocationHelper.GetID(ExplorerItemType.DropBox),
                    Category = ExplorerCategory.CloudProvider,
                    EntryType = ExplorerItemType.DropBox
                };

                var creativeCloud = new CloudProviderCandidate()
                {
                    Name = "Adobe Creative Cloud",
                    RegistryID = _allocationHelper.GetID(ExplorerItemType.CreativeCloud),
                    Category = ExplorerCategory.CloudProvider,
                    EntryType = ExplorerItemType.CreativeCloud
                };

                // Each check enumerates the CLSID subkeys again; candidates come out in the fixed
                // order OneDrive, DropBox, Creative Cloud, and absent providers are left out.
                if (CheckForExistence(oneDrive))
                {
                    candidates.Add(oneDrive);
                }
                if (CheckForExistence(dropBox))
                {
                    candidates.Add(dropBox);
                }
                if (CheckForExistence(creativeCloud))
                {
                    candidates.Add(creativeCloud);
                }
                return candidates;
            }
            catch 
            {
                // Any failure, including CheckForExistence throwing on a missing CLSID root, gives
                // null instead of the providers found so far.
                return null;
            }
        }

        /// <summary>
        /// Compares the candidate's ID with the subkey names ignoring case, so {abc} matches {ABC}.
        /// The CLSID root must exist, because OpenSubKey's result is used directly; the caller's
        /// catch handles the throw.
        /// </summary>
        private bool CheckForExistence(IExplorerCandidate candidate)
        {
            foreach (var subKeyName in Registry.CurrentUser.OpenSubKey(RegistryPath.CLOUDPROVIDER_ENTRIES).GetSubKeyNames())
            {
                if (subKeyName.Equals(candidate.RegistryID, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same pattern as the cloud listing, but limited to the Libraries ID: an absent CLSID root
        /// gives an empty list, and any registry exception gives null.
        /// </summary>
        private List<IExplorerEntry> GetCurrentGroupFolders()
        {
            try
            {
                List<IExplorerEntry> entries = new List<IExplorerEntry>();
                RegistryKey clsidRoot = Registry.CurrentUser.OpenSubKey(RegistryPath.LIBRARY_GROUPFOLDER);

                if (clsidRoot != null)
                {
                    foreach (var subKeyName in clsidRoot.GetSubKeyNames().Where(x => x.Equals(_allocationHelper.GetID(ExplorerItemType.Libraries), StringComparison.OrdinalIgnoreCase)).ToList())
                    {
                        // Only a DWORD equal to 1 counts as pinned; a subkey that cannot be opened
                        // turns the null-conditional into null, which fails the pattern.
                        if (clsidRoot.OpenSubKey(subKeyName)?.GetValue("System.IsPinnedToNameSpaceTree", 0) is 1)
                        {
                            entries.Add(new GroupFolderEntry(subKeyName, _language, _log));
                        }
                    }
                }

                return entries;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Always a single Libraries candidate, offered even when it is already pinned; its
        /// translated name may be null.
        /// </summary>
        private List<IExplorerCandidate> GetGroupFolderCandidates()
        {
            return new List<IExplorerCandidate>
            {
                new GroupFolderCandidate()
                {
                   Name = _language.GetTranslation("ExplorerEditor.Category.Library"),
                   RegistryID = _allocationHelper.GetID(ExplorerItemType.Libraries),
                   Category = ExplorerCategory.GroupFolder,
                   EntryType = ExplorerItemType.Libraries
                },
            };
        }

        /// <summary>
        /// Chooses the branch from the candidate's runtime type, and any other type gives null. A
        /// favourite is added by making sure its Namespace subkey exists; the other two categories
        /// are added by setting an existing pin value to 1.
        /// </summary>
        public IExplorerEntry CreateEntry(IExplorerCandidate candidate)
        {
            if (candidate is FavoriteCandidate)
            {
                var explorerEntry = new FavoriteEntry(candidate.RegistryID, _language, _log);

                // Creates the CLSID subkey under the parent of the entry's key. The entry
                // constructor has usually created that key already, so this mainly confirms that
                // it exists. An entry built read-only could not be written.
                if (explorerEntry.IsWritable && GetParent(explorerEntry.RegKey, RegistryHive.LocalMachine).CreateSubKey(explorerEntry.RegistryID) != null)
                {
                    return explorerEntry;
                }
            }
            else if (candidate is CloudProviderCandidate)
            {
                // The entry is built before the search, and its constructor creates the CLSID key
                // when it is absent and writable. A new key like that has no pin value, so this
                // branch then returns null.
                var explorerEntry = new CloudProviderEntry(candidate.RegistryID, _language, _log);

                try
                {
                    // Opened read-only for the search; only the matching subkey is reopened
                    // writable. A missing root throws here, and the catch below logs it.
                    RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegistryPath.CLOUDPROVIDER_ENTRIES);

                    foreach (var key in regKey.GetSubKeyNames())
                    {
                        if (key.Equals(candidate.RegistryID, StringComparison.OrdinalIgnoreCase))
                        {
                            regKey = regKey.OpenSubKey(candidate.RegistryID, writable: true);
                            foreach (var value in regKey.GetValueNames())
                            {
                                // The value name is matched ignoring case, and the pin is set only
                                // when the value already exists; otherwise the key is left as it
                                // is. SetValue with an int stores a DWORD, which the listings read
                                // back as pinned.
                                if (value.Equals("System.IsPinnedToNameSpaceTree", StringComparison.OrdinalIgnoreCase))
                                {
                                    regKey.SetValue("System.IsPinnedToNameSpaceTree", 1);
                                    return explorerEntry;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log?.Fatal($"Cannot remove {candidate.Name}", ex);
                }
            }
            else if (candidate is GroupFolderCandidate)
            {
                // Mirrors the cloud-provider branch on the same CLSID path, including the entry
                // constructor creating an absent key.
                var explorerEntry = new GroupFolderEntry(candidate.RegistryID, _language, _log);

                try
                {
                    RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegistryPath.LIBRARY_GROUPFOLDER);

                    foreach (var key in regKey.GetSubKeyNames())
                    {
                        if (key.Equals(candidate.RegistryID, StringComparison.OrdinalIgnoreCase))
                        {
                            regKey = regKey.OpenSubKey(candidate.RegistryID, writable: true);
                            foreach (var value in regKey.GetValueNames())
                            {
                                if (value.Equals("System.IsPinnedToNameSpaceTree", StringComparison.OrdinalIgnoreCase))
                                {
                                    regKey.SetValue("System.IsPinnedToNameSpaceTree", 1);
                                    return explorerEntry;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log?.Fatal($"Cannot remove {candidate.Name}", ex);
                }
            }

            // Reached by an unmatched candidate type, by a favourite whose entry is read-only or
            // whose subkey could not be created, and by a cloud or group branch that found no pin
            // value or failed.
            return null;
        }
        /// <summary>
        /// Builds a candidate from the entry's own fields so it can be offered again, then undoes
        /// the pin; an entry of any other type gives null. A favourite loses its Namespace subkey,
        /// while cloud and group entries keep their keys.
        /// </summary>
        public IExplorerCandidate RemoveEntry(IExplorerEntry entry)
        {
            IExplorerCandidate candidate = null;
            if (entry is FavoriteEntry)
            {
                candidate = new FavoriteCandidate()
                {
                    Name = entry.Name,
                    Category = entry.Category,
                    EntryType = entry.EntryType,
                    RegistryID = entry.RegistryID,
                };
                // Deletes through a writable parent rebuilt from the key's name. This branch has
                // no catch, so a null RegKey, missing rights, or a subkey that has children throws
                // to the caller.
                GetParent(entry.RegKey, RegistryHive.LocalMachine).DeleteSubKey(entry.RegistryID);
            }
            else if (entry is CloudProviderEntry)
            {
                candidate = new CloudProviderCandidate()
                {
                    Name = entry.Name,
                    Category = entry.Category,
                    EntryType = entry.EntryType,
                    RegistryID = entry.RegistryID
                };

                try
                {
                    // Uses the entry's own RegKey, which is writable only when IsWritable is true;
                    // a read-only key makes SetValue throw, which is logged while the candidate is
                    // still returned.
                    foreach (var value in entry.RegKey.GetValueNames())
                    {
                        if (value.Equals("System.IsPinnedToNameSpaceTree", StringComparison.OrdinalIgnoreCase))
                        {
                            // Writes 0 instead of deleting the value, so the value name stays and
                            // a later CreateEntry can find it and set it back to 1.
                            entry.RegKey.SetValue("System.IsPinnedToNameSpaceTree", 0);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log?.Fatal($"Cannot remove {candidate.Name}", ex);
                }
            }
            else if (entry is GroupFolderEntry)
            {
                candidate = new GroupFolderCandidate()
                {
                    Name = entry.Name,
                    Category = entry.Category,
                    EntryType = entry.EntryType,
                    RegistryID = entry.RegistryID
                };

                try
                {
                    foreach (var value in entry.RegKey.GetValueNames())
                    {
                        if (value.Equals("System.IsPinnedToNameSpaceTree", StringComparison.OrdinalIgnoreCase))
                        {
                            entry.RegKey.SetValue("System.IsPinnedToNameSpaceTree", 0);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log?.Fatal($"Cannot remove {candidate.Name}", ex);
                }
            }

            // In the cloud and group branches the candidate is returned even when the registry
            // change failed and was only logged.
            return candidate;
        }

        /// <summary>
        /// Reopens the parent writable from the base key of the given hive. The hive part of the
        /// name is dropped, so the hive passed in must match it, and the key must not be null; a
        /// missing parent gives null.
        /// </summary>
        private RegistryKey GetParent(RegistryKey key, RegistryHive hive)
        {
            var firstIndex = key.Name.IndexOf("\\");
            var lastIndex = key.Name.LastIndexOf("\\");
            // Keeps everything after the hive name, up to and including the last backslash. For
            // HKEY_LOCAL_MACHINE\A\B\{X}, firstIndex is 18 and lastIndex is 22, so Substring(19,
            // 4) gives A\B\.
            var parentPath = key.Name.Substring(firstIndex + 1, lastIndex - firstIndex);

            // RegistryView.Default gives the same view as the Registry.LocalMachine and
            // Registry.CurrentUser fields used elsewhere here.
            RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default);
            return baseKey.OpenSubKey(parentPath, writable: true);
        }
    }
}
