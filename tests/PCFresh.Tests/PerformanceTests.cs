/*
 * Checks the performance controller's entries against values seeded in the registry: their
 * categories and current values, and how Change writes them. It also checks the Windows Recall
 * entry, whose state is read and switched through a powershell.exe stub that edits a features
 * file. Entry finds one entry per indicator, while GetPerformanceEntry looks one up by its
 * translated name. That is why the constructor writes a language file for the menu delay.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using AbCommons.Models;
using AbLanguage;
using AbLog.Commons;
using Microsoft.Win32;
using PerformanceManager;
using PerformanceManager.Enums;
using PerformanceManager.Interfaces;
using PerformanceManager.Models;
using RecommendationProvider;
using Xunit;

namespace PCFresh.Tests
{
    /// <summary>
    ///     The performance settings against a seeded registry, and Windows Recall through stubs/powershell.exe.
    /// </summary>
    public class PerformanceTests
    {
        private const string Desktop = @"Control Panel\Desktop";
        private const string Policies = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer";
        private const string InternetSettings = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
        private readonly PerformanceController _controller;
        private readonly Language _language;

        public PerformanceTests()
        {
            TestEnvironment.Init();
            var languageFile = Path.Combine(TestEnvironment.Root, "performance-language.json");
            File.WriteAllText(languageFile, "{ \"Translations\": { \"PerformanceManager.PerformanceIndicator.SystemMenuShowDelay\": \"Menu delay\" } }");
            _language = new Language(languageFile);
            _controller = new PerformanceController(_language, null);
        }

        private IPerformanceEntry Entry(PerformanceIndicator indicator) =>
            _controller.GetPerformanceEntries().Single(e => e.Indicator == indicator);

        private static object Read(RegistryKey hive, string subKey, string name)
        {
            // A missing key gives null instead of an exception, so unset values read back as null.
            using (var key = hive.OpenSubKey(subKey))
                return key?.GetValue(name);
        }

        [Fact]
        public void GetPerformanceEntries_ListsEachIndicatorByCategory_WithItsCurrentValue()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(Desktop))
                key.SetValue("MenuShowDelay", "100");

            var entries = _controller.GetPerformanceEntries();

            // Every indicator of the enum must appear among the entries.
            Assert.Equal(Enum.GetValues(typeof(PerformanceIndicator)).Length, entries.Select(e => e.Indicator).Distinct().Count());
            Assert.Equal(PerformanceCategory.Visualisation, entries.Single(e => e.Indicator == PerformanceIndicator.Theme).Category);
            // The entry is found by the translated name from the language file.
            var menuDelay = (RegistryPerformanceEntry)_controller.GetPerformanceEntry("Menu delay");
            Assert.Equal(PerformanceCategory.System, menuDelay.Category);
            Assert.Equal("100", menuDelay.RegKeyItems.Single().CurrentValue);
            // Nothing seeds the cursor shadow setting, so its current value is null.
            Assert.Null(((RegistryPerformanceEntry)Entry(PerformanceIndicator.MouseCursorShadow)).RegKeyItems[0].CurrentValue);
            // An unknown name gives null instead of throwing.
            Assert.Null(_controller.GetPerformanceEntry("No such setting"));
        }

        [Fact]
        public void Change_WritesTheValueInEachItemsKind()
        {
            Entry(PerformanceIndicator.MaximumConnection).Change(10);
            Entry(PerformanceIndicator.SystemMenuShowDelay).Change(200);

            // One change writes every item of the entry, here both connection limits, as integers.
            Assert.Equal(10, Read(Registry.CurrentUser, InternetSettings, "MaxConnectionsPerServer"));
            Assert.Equal(10, Read(Registry.CurrentUser, InternetSettings, "MaxConnectionsPer1_0Server"));
            // The menu delay is written as a string, so each item keeps its own kind of value, and
            // GetValue reads it back the same way.
            Assert.Equal("200", Read(Registry.CurrentUser, Desktop, "MenuShowDelay"));
            Assert.Equal(200, int.Parse((string)((RegistryPerformanceEntry)Entry(PerformanceIndicator.SystemMenuShowDelay)).RegKeyItems[0].GetValue()));
        }

        [Fact]
        public void Change_WithTheSwitch_TurnsUnsetValuesOn_AndFlipsSetOnes()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced"))
                key.SetValue("TaskbarAnimations", 1);

            // The boot defragmentation value is unset before this, and switching it on writes "Y".
            Entry(PerformanceIndicator.BootFileDefragmentation).Change(true);
            Entry(PerformanceIndicator.NtfsShortcutSearch).Change(true);
            // The taskbar animation was seeded as 1, and switching it off writes 0.
            Entry(PerformanceIndicator.SmoothTaskbar).Change(false);

            Assert.Equal("Y", Read(Registry.LocalMachine, @"SOFTWARE\Microsoft\Dfrg\BootOptimizeFunction", "Enable"));
            Assert.Equal(0, Read(Registry.CurrentUser, Policies, "NoResolveTrack"));
            Assert.Equal(0, Read(Registry.CurrentUser, Policies, "NoResolveSearch"));
            Assert.Equal(0, Read(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced", "TaskbarAnimations"));
        }

        [Fact]
        public async Task WindowsRecall_IsReadAndSwitchedThroughDism()
        {
            var features = Path.Combine(TestEnvironment.Root, "dism-features.txt");
            File.WriteAllText(features, "Recall=Enabled\n");
            Environment.SetEnvironmentVariable("PCFRESH_DISM_FEATURES", features);
            // Prepending the stubs folder to PATH makes its powershell.exe the one found first;
            // both variables are process-wide and stay set after the test.
            Environment.SetEnvironmentVariable("PATH", StubsFolder() + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

            // The entries as the Performance screen and tile take them: with Recall's state read, so it is advised.
            var entries = await _controller.GetPerformanceEntriesAsync();
            // The async listing reads Recall's state, so IsEnabled already reflects the seeded
            // "Recall=Enabled".
            var recall = (PowershellEntry)entries.Single(e => e.Indicator == PerformanceIndicator.WindowsRecall);
            Assert.True(recall.IsEnabled);
            var app = new AppInformation { CompanyName = "PCFreshTests", AppName = "Performance" + Guid.NewGuid().ToString("N") };
            // The recommendation list may hold nulls, hence r?.Name; with Recall enabled, it must
            // be among the recommendations.
            Assert.Contains(new PerformanceRecommendationController(app, _language, new FileLog(Path.Combine(TestEnvironment.Root, "performance.log"))).GetRecommendations(entries), r => r?.Name == recall.Name);

            await recall.ChangeAsync(false);
            Assert.False(recall.IsEnabled);
            // Trim makes the comparison independent of a trailing line break in the file.
            Assert.Equal("Recall=Disabled", File.ReadAllText(features).Trim());

            await recall.ChangeAsync(true);
            Assert.True(recall.IsEnabled);
            Assert.Equal("Recall=Enabled", File.ReadAllText(features).Trim());
        }

        /// <summary>
        /// CallerFilePath gives this source file's path at build time. Two levels up from
        /// tests/PCFresh.Tests is the folder above tests, whose stubs folder holds powershell.exe,
        /// so the source tree must still exist where it was built.
        /// </summary>
        private static string StubsFolder([CallerFilePath] string source = null) =>
            Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "stubs"));
    }
}
