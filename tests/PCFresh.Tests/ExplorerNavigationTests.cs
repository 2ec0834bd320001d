/*
 * Drives the navigation-pane controller through three categories. Favourites are subkeys of the
 * machine Namespace key, each named by a folder id. Cloud providers and libraries are CLSID keys
 * under the user's classes, and a pin value decides whether they show. Removing an entry returns a
 * candidate that can be passed straight back to be added again. The language file translates only
 * the Desktop and Music names, so any other folder's name comes from elsewhere.
 */
using System.IO;
using System.Linq;
using AbLanguage;
using ExplorerNavigationEditor;
using ExplorerNavigationEditor.Model.Entries;
using ExplorerNavigationEditor.Model.Enums;
using Microsoft.Win32;
using Xunit;

namespace PCFresh.Tests
{
    /// <summary>
    ///     The Explorer navigation-pane editor against a seeded registry (favourites in HKLM, cloud providers and
    ///     libraries in HKCU).
    /// </summary>
    public class ExplorerNavigationTests
    {
        /// <summary>
        /// Both paths end in a backslash so a folder id can be appended to form the subkey path.
        /// </summary>
        private const string Namespace = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\Namespace\";
        private const string Clsid = @"Software\Classes\CLSID\";
        private const string Desktop = "{B4BFCC3A-DB2C-424C-B029-7FE99A87C641}";
        private const string Music = "{3dfdf296-dbec-4fb4-81d1-6a3438bcf4de}";
        private const string OneDrive = "{018D5C66-4533-4307-9B53-224DE2ED1FE6}";
        private const string DropBox = "{E31EA727-12ED-4702-820C-4B6445F28E1A}";
        private const string CreativeCloud = "{0E270DAA-1BE6-48F2-AC49-049C67CC64B2}";
        private const string Libraries = "{031E4825-7B94-4dc3-B131-E946B44C8DD5}";
        private const string Pin = "System.IsPinnedToNameSpaceTree";

        private readonly NavigationEditorController _controller;

        public ExplorerNavigationTests()
        {
            TestEnvironment.Init();
            var file = Path.Combine(TestEnvironment.Root, "explorer-language.json");
            File.WriteAllText(file, "{ \"Translations\": { \"ExplorerEditor.FavoriteName.Desktop\": \"Desktop\", \"ExplorerEditor.FavoriteName.Music\": \"Music\" } }");
            _controller = new NavigationEditorController(new Language(file), null);
        }

        /// <summary>
        /// OpenSubKey returns null for a missing key, which the tests use as an existence check.
        /// </summary>
        private static RegistryKey Key(RegistryKey hive, string path) => hive.OpenSubKey(path);

        private static void SeedPin(string id, int pinned)
        {
            // An int value is stored as a DWORD; as the assertions below read it, 1 shows the item
            // in the pane and 0 hides it.
            using (var key = Registry.CurrentUser.CreateSubKey(Clsid + id))
                key.SetValue(Pin, pinned);
        }

        private bool IsListed(ExplorerCategory category, ExplorerItemType type) =>
            _controller.GetCurrentSidebarEntries(category).Any(e => e.EntryType == type);

        [Fact]
        public void Favourites_AreListedByFolderType_AndCanBeAddedAndRemoved()
        {
            // Creating the bare subkey is enough for the folder to be listed.
            Registry.LocalMachine.CreateSubKey(Namespace + Desktop).Close();

            var desktop = _controller.GetCurrentSidebarEntries(ExplorerCategory.Favourites).Single(e => e.EntryType == ExplorerItemType.Desktop);
            Assert.Equal("Desktop", desktop.Name);

            var music = _controller.GetSideBarCandidates(ExplorerCategory.Favourites).Single(c => c.EntryType == ExplorerItemType.Music);
            // Seven favourite candidates are offered, Music among them.
            Assert.Equal(7, _controller.GetSideBarCandidates(ExplorerCategory.Favourites).Count);
            // Adding writes the Music subkey under the machine Namespace key and returns the new
            // entry with its translated name.
            var added = _controller.CreateSidebarEntry(music);
            Assert.Equal("Music", added.Name);
            Assert.NotNull(Key(Registry.LocalMachine, Namespace + Music));
            Assert.True(IsListed(ExplorerCategory.Favourites, ExplorerItemType.Music));

            // Removing deletes that subkey and hands back a candidate of the same folder type.
            var removed = _controller.RemoveSidebarEntry(added);
            Assert.Equal(ExplorerItemType.Music, removed.EntryType);
            Assert.Null(Key(Registry.LocalMachine, Namespace + Music));
        }

        [Fact]
        public void RemovedUnknownFavourite_IsReAddedUnderItsOwnId()
        {
            const string unknown = "{11111111-2222-3333-4444-555555555555}";
            Registry.LocalMachine.CreateSubKey(Namespace + unknown).Close();
            var entry = _controller.GetCurrentSidebarEntries(ExplorerCategory.Favourites)
                .Single(e => e.RegistryID.Equals(unknown, System.StringComparison.OrdinalIgnoreCase));
            // An id that matches no known folder is still listed, under the name "Folder not
            // found", and must not be mistaken for a known folder type.
            Assert.Equal("Folder not found", entry.Name);
            Assert.False(IsListed(ExplorerCategory.Favourites, ExplorerItemType.Images));

            var candidate = _controller.RemoveSidebarEntry(entry);
            Assert.Null(Key(Registry.LocalMachine, Namespace + unknown));
            // Re-adding the returned candidate writes the subkey under the unknown id itself, and
            // no key is written under the second, fixed id checked below.
            _controller.CreateSidebarEntry(candidate);

            Assert.NotNull(Key(Registry.LocalMachine, Namespace + unknown));
            Assert.Null(Key(Registry.LocalMachine, Namespace + "{24ad3ad4-a569-4530-98e1-ab02f9417aa8}"));
        }

        [Fact]
        public void Favourite_WithoutWriteAccessToTheMachineHive_IsBuiltReadOnly()
        {
            // The machine hive opened read-only stands for a user without administrator rights.
            using (var readOnlyMachine = Registry.LocalMachine.OpenSubKey("SOFTWARE"))
            {
                // The subpath is Namespace with its leading "SOFTWARE\" (9 characters) cut off, so
                // it is relative to the read-only key passed in.
                var entry = new ExplorerEntry(Music, ExplorerCategory.Favourites, readOnlyMachine, Namespace.Substring("SOFTWARE\\".Length),
                    new Language(Path.Combine(TestEnvironment.Root, "explorer-language.json")), null);
                Assert.False(entry.IsWritable);
            }
            // Building the read-only entry must not create the folder's key.
            Assert.Null(Key(Registry.LocalMachine, Namespace + Music));
        }

        [Fact]
        public void CloudProvidersAndLibraries_ArePinnedAndUnpinned()
        {
            SeedPin(OneDrive, 1);
            SeedPin(DropBox, 0);
            SeedPin(CreativeCloud, 0);
            SeedPin(Libraries, 1);

            // All three providers are offered whatever their pin value, and the indexes used below
            // rely on this order.
            Assert.Equal(new[] { ExplorerItemType.OneDrive, ExplorerItemType.DropBox, ExplorerItemType.CreativeCloud },
                _controller.GetSideBarCandidates(ExplorerCategory.CloudProvider).Select(c => c.EntryType).ToArray());
            Assert.True(IsListed(ExplorerCategory.CloudProvider, ExplorerItemType.OneDrive));
            Assert.False(IsListed(ExplorerCategory.CloudProvider, ExplorerItemType.DropBox));
            Assert.NotNull(_controller.CreateSidebarEntry(_controller.GetSideBarCandidates(ExplorerCategory.CloudProvider)[1]));
            Assert.True(IsListed(ExplorerCategory.CloudProvider, ExplorerItemType.DropBox));
            // Creative Cloud, once added, is listed and can be removed again.
            _controller.CreateSidebarEntry(_controller.GetSideBarCandidates(ExplorerCategory.CloudProvider)[2]);
            _controller.RemoveSidebarEntry(_controller.GetCurrentSidebarEntries(ExplorerCategory.CloudProvider).Single(e => e.EntryType == ExplorerItemType.CreativeCloud));
            // Removal sets the pin value to 0 instead of deleting the CLSID key.
            Assert.Equal(0, Key(Registry.CurrentUser, Clsid + CreativeCloud).GetValue(Pin));
            Assert.False(IsListed(ExplorerCategory.CloudProvider, ExplorerItemType.CreativeCloud));

            // Single asserts that the group category lists only the pinned Libraries entry.
            var library = _controller.GetCurrentSidebarEntries(ExplorerCategory.GroupFolder).Single();
            _controller.RemoveSidebarEntry(library);
            Assert.Equal(0, Key(Registry.CurrentUser, Clsid + Libraries).GetValue(Pin));
            Assert.Empty(_controller.GetCurrentSidebarEntries(ExplorerCategory.GroupFolder));
            // After unpinning, Libraries is the only group candidate, and adding it again pins it.
            Assert.NotNull(_controller.CreateSidebarEntry(_controller.GetSideBarCandidates(ExplorerCategory.GroupFolder).Single()));
            Assert.True(IsListed(ExplorerCategory.GroupFolder, ExplorerItemType.Libraries));
        }
    }
}
