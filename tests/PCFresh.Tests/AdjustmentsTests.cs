/*
 * Builds the adjustments catalogue the way the Adjustments screen does, after writing Windows 10
 * version values to the registry and an English language file with no translations, then checks
 * which categories and entries it holds. The other tests look entries up by description and read
 * or switch them through IRegistryItem, checking both IsActivated and the raw registry value left
 * behind. xUnit makes a new instance for each test, so the catalogue is rebuilt after the
 * constructor's registry writes every time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AbLanguage;
using AdjustmentsManager.logic;
using AdjustmentsManager.Model.Entries;
using AdjustmentsManager.Model.Interface;
using Microsoft.Win32;
using Xunit;

namespace PCFresh.Tests
{
    /// <summary>
    ///     The Windows adjustments catalogue on a Windows 10 machine, built as the Adjustments screen builds it.
    /// </summary>
    public class AdjustmentsTests
    {
        /// <summary>
        /// Prefix of every category name and entry description; Item adds it and the first test
        /// strips it.
        /// </summary>
        private const string Category = "AdjustmentsManager.Category.";
        private readonly List<AdjustmentCategoryEntry> _categories;

        public AdjustmentsTests()
        {
            // Runs first, because the language file below is written under TestEnvironment.Root.
            TestEnvironment.Init();
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                // Written before GetAllCategories is called, so the catalogue is built for Windows
                // 10, build 19045.
                key.SetValue("CurrentMajorVersionNumber", 10, RegistryValueKind.DWord);
                key.SetValue("CurrentBuildNumber", "19045");
            }
            string languageFile = Path.Combine(TestEnvironment.Root, "adjustments-language.json");
            // The Translations object is empty; the tests compare descriptions against the
            // untranslated keys.
            File.WriteAllText(languageFile, "{ \"Name\": \"English\", \"Culture\": \"en-US\", \"Translations\": { } }");
            _categories = new CategoryDeliveryAgent(new Language(languageFile), null).GetAllCategories();
        }

        /// <summary>
        /// Flattens a category's subcategories into their entries; the casts assume every member
        /// has those types.
        /// </summary>
        private IEnumerable<AdjustmentSimpleEntry> Entries(AdjustmentCategoryEntry category) =>
            category.Members.Cast<AdjustmentSubcategory>().SelectMany(s => s.Members.Cast<AdjustmentSimpleEntry>());

        /// <summary>
        /// Single throws when no entry, or more than one, carries the description.
        /// </summary>
        private IRegistryItem Item(string description) =>
            _categories.SelectMany(Entries).Single(e => e.Description == Category + description).RegistryItem;

        [Fact]
        public void GetAllCategories_ListsSevenCategoriesWithTheEntriesOfTheRunningWindows()
        {
            Assert.Equal(new[] { "Visualisation", "Startmenu", "Explorer", "FilesFolders", "OperatingSystem", "Systemstart", "Network" }
                .Select(n => Category + n), _categories.Select(c => c.Name));
            // Index 1 is Startmenu in the order asserted above.
            Assert.Equal(11, Entries(_categories[1]).Count());

            var descriptions = _categories.SelectMany(Entries).Select(e => e.Description.Substring(Category.Length)).ToList();
            Assert.DoesNotContain("OperatingSystem.DefaultShutdown", descriptions);   // not on Windows 10
            Assert.DoesNotContain("FileFolder.SortingFiles", descriptions);
            Assert.Contains("OperatingSystem.DisableCortana", descriptions);
            // Single with a value asserts that the description occurs exactly once, not merely at
            // least once.
            Assert.Single(descriptions, "Explorer.SaveLastDocuments");
            Assert.Contains("Explorer.FrequentlyUsedPrograms", descriptions);
        }

        [Fact]
        public void IsActivated_ReadsTheOnValueAtIndexOne()
        {
            // HideFileExt lists { 1, 0 }: 0 means the extensions are shown
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced"))
            {
                key.SetValue("HideFileExt", 0, RegistryValueKind.DWord);
                Assert.True(Item("FileFolder.ShowFileExtensions").IsActivated());
                key.SetValue("HideFileExt", 1, RegistryValueKind.DWord);
                Assert.False(Item("FileFolder.ShowFileExtensions").IsActivated());
            }
        }

        [Fact]
        public void SetActivated_SwitchesACheckmarkOnAndOff()
        {
            // AutoShareWks is a String value with int candidates: it is written as text
            IRegistryItem item = Item("Network.FileSharing");

            Assert.True(item.SetActivated(true));
            Assert.True(item.IsActivated());
            Assert.True(item.SetActivated(false));
            Assert.False(item.IsActivated());
            // The value is read back as the string "0", not a DWord, because the registry value
            // has the String kind.
            Assert.Equal("0", Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\services\LanmanServer\Parameters").GetValue("AutoShareWks"));
        }

        [Fact]
        public void SetActivated_OfAMaskEntryChangesOnlyItsBit()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop"))
                key.SetValue("UserPreferencesMask", new byte[] { 0x9E, 0x1E, 0x07, 0x80, 0x12, 0, 0, 0 }, RegistryValueKind.Binary);
            // Bit 11 lies in byte 11 / 8 = 1 as 1 << (11 % 8) = 0x08, so clearing it turns 0x1E
            // into 0x16 and leaves the other seven bytes as they were.
            IRegistryItem item = Item("Visualisation.QuickInfoAnimations");   // bit 11: byte 1, 0x08

            Assert.True(item.IsActivated());
            item.SetActivated(false);

            Assert.False(item.IsActivated());
            Assert.Equal(new byte[] { 0x9E, 0x16, 0x07, 0x80, 0x12, 0, 0, 0 },
                Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop").GetValue("UserPreferencesMask"));
        }
    }
}
