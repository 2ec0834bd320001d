/*
 * Checks the advice layer end to end. Each test seeds the registry, and where needed a WMI machine
 * file, through the helpers statically imported from SystemCrawlerTests. It records crawler facts
 * with Facts, then asks RecommendationController or PerformanceRecommendationController for
 * advice. Controllers are often created anew between steps, so anything asserted after IgnoreItem
 * or a fact change must come from state stored for the app, not from objects in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AbCommons.Helper;
using AbCommons.Models;
using AbLanguage;
using AbLog.Commons;
using AbStartup;
using DorraVik;
using DorraVik.Model.Enums;
using Microsoft.Win32;
using PerformanceManager;
using PerformanceManager.Enums;
using PerformanceManager.Interfaces;
using RecommendationProvider;
using RecommendationProvider.Model;
using SystemCrawler;
using SystemCrawler.Model;
using Xunit;
using static PCFresh.Tests.SystemCrawlerTests;

namespace PCFresh.Tests
{
    /// <summary>
    ///     Service, autostart and performance advice from the crawler's facts, a seeded registry and a WMI machine
    ///     file, and the ignore list, each in a fresh app-data folder.
    /// </summary>
    [Collection("WmiStandIn")]
    public class RecommendationTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, and the Guid in AppName gives each one its
        /// own local app-data path. Facts, TimeCheck.json and ignore marks written in one test
        /// therefore cannot reach another.
        /// </summary>
        private readonly AppInformation _app = new AppInformation { CompanyName = "PCFreshTests", AppName = "Recommendations" + Guid.NewGuid().ToString("N") };
        private readonly Language _language;
        private readonly FileLog _log;

        /// <summary>
        /// The language file is an empty JSON object, so no translations are loaded. It is written
        /// before Language reads it, and TestEnvironment.Init runs first because both files live
        /// under its Root.
        /// </summary>
        public RecommendationTests()
        {
            TestEnvironment.Init();
            var languageFile = Path.Combine(TestEnvironment.Root, "recommendation-language.json");
            File.WriteAllText(languageFile, "{}");
            _language = new Language(languageFile);
            _log = new FileLog(Path.Combine(TestEnvironment.Root, "recommendations.log"));
        }

        /// <summary>
        /// Saves the pairs as user answers through a new crawler controller for this test's app,
        /// which the recommendation controllers then see. Nothing is cached between calls.
        /// </summary>
        private void Facts(params (string Name, bool Value)[] facts) =>
            new SystemCrawlerController(_app, _language, _log).WriteUserDefinedAndSaveToJson(facts.Select(f => new DiscoveryEntry { Name = f.Name, Value = f.Value }).ToList());

        [Fact]
        public void GetRecommendations_AdvisesServicesWhoseStartTypeDiffers_MarkingIgnoredOnes()
        {
            Facts(("isSSD", true), ("hasPrinters", false));
            var names = new[] { "SysMain", "WSearch", "Spooler", "Fax", "PcaSvc" };
            // Zip pairs each name with a Start value: SysMain 2, WSearch 3, Spooler 2, Fax 4 and
            // PcaSvc 2. Service writes each one as a Win32 service key.
            foreach (var (name, start) in names.Zip(new[] { 2, 3, 2, 4, 2 }, (n, s) => (n, s)))
                Service(name, start);
            var services = names.Select(new AbServiceController(_log).GetService).ToList();

            // Cast throws if any item is not a ServiceRecommendation, so it also checks the kind
            // of advice. Only the three services seeded with Start 2 are expected, in the order
            // passed, each suggested Manual. WSearch and Fax get no entry.
            var recommendations = new RecommendationController(_app, _language, _log).GetRecommendations(services).Cast<ServiceRecommendation>().ToList();
            Assert.Equal(new[] { "SysMain", "Spooler", "PcaSvc" }, recommendations.Select(r => r.Name));
            Assert.All(recommendations, r => Assert.Equal(ServiceStartType.Manual, r.StartTypeSuggestion));

            // PcaSvc is ignored through the object, but the check below uses a fresh controller,
            // so the ignore mark must have been persisted for this app.
            recommendations[2].IgnoreItem();
            var again = new RecommendationController(_app, _language, _log).GetRecommendations(services);
            Assert.Equal(new[] { false, false, true }, again.Select(r => r.Ignore));
        }

        [Fact]
        public void GetAutostartRecommendations_FindsDuplicatesDeadReferencesAndRunOnceEntriesLeftAfterAReboot()
        {
            // tool.exe exists (empty) and gone.exe is never created. RecToolA and RecToolB point
            // at the same existing file, and RecGone at a missing one. RecSetup appends an
            // argument to the existing path under RunOnce.
            var program = Path.Combine(TestEnvironment.Root, "tool.exe");
            File.WriteAllText(program, "");
            Set(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", "RecToolA", program);
            Set(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", "RecToolB", program);
            Set(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", "RecGone", Path.Combine(TestEnvironment.Root, "gone.exe"));
            Set(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", "RecSetup", program + " /finish");
            var controller = new RecommendationController(_app, _language, _log);

            // The first registration writes TimeCheck.json in the app's data folder. It must exist
            // before its FirstCheck value can be rewritten below.
            controller.RegisterAutostarts();
            // First seen long ago, before the last reboot: a later start keeps that first sighting.
            var timeCheck = Path.Combine(ApplicationPathHelper.GetApplicationLocalAppDataPath(_app), "TimeCheck.json");
            // The pattern only matches the form "FirstCheck": "value" with one space after the
            // colon, so it depends on how the file is written.
            File.WriteAllText(timeCheck, Regex.Replace(File.ReadAllText(timeCheck), "\"FirstCheck\": \"[^\"]*\"", "\"FirstCheck\": \"2000-01-01T00:00:00\""));
            controller.RegisterAutostarts();

            // Each call reads the current autostart entries and asks the same controller again.
            // Only names starting with Rec are kept, so the machine's other autostarts are left
            // out. ToDictionary throws if two kept entries share a name.
            Dictionary<string, Recommendation> Advice() => controller.GetAutostartRecommendations(new AbStartupController().GetAutostartEntries(false).Items.ToList())
                .Where(r => r.Name.StartsWith("Rec")).ToDictionary(r => r.Name);
            var reasons = Advice().ToDictionary(r => r.Key, r => r.Value.ActionScope.Reason);
            // One of the two equal entries is to go.
            Assert.Equal(AutostartReasons.AUTOSTART_DUPLICATE, Assert.Single(reasons, r => r.Key.StartsWith("RecTool")).Value);
            Assert.Equal(AutostartReasons.AUTOSTART_UNDELETED_TEMPORARY, reasons["RecSetup"]);
            Assert.Equal(AutostartReasons.AUTOSTART_DEADREFERENCE, reasons["RecGone"]);

            // Ignored on the Autorun screen, the same controller then answers it as ignored.
            ((AutostartRecommendation)Advice()["RecGone"]).IgnoreItem();
            // Advice() builds fresh recommendation objects, so this reads the stored ignore mark,
            // not the object that was changed.
            Assert.True(Advice()["RecGone"].Ignore);
        }

        [Fact]
        public void PerformanceRecommendations_AdviseTheSettingsOfEachCategory()
        {
            Facts(("isSSD", true));
            MachineFile("\"Win32_OperatingSystem\": [ { \"BuildNumber\": \"19045\", \"Locale\": \"0409\" } ], \"Win32_TimeZone\": []");
            // Values are seeded with mixed types: strings such as "20000" and ints such as 5000
            // become different registry value kinds. The expected advice below does not always
            // keep the seeded type.
            Set(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control", "WaitToKillServiceTimeout", "20000");
            Set(Registry.CurrentUser, @"Control Panel\Desktop", "MenuShowDelay", "400");
            Set(Registry.CurrentUser, @"Control Panel\Desktop", "LowLevelHooksTimeout", 5000);
            Set(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Session Manager\Memory Management\PrefetchParameters", "EnableSuperFetch", 0);
            Set(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Session Manager\Memory Management\PrefetchParameters", "EnablePrefetcher", "3");
            Set(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Internet Settings", "MaxConnectionsPerServer", 128);
            Set(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Internet Settings", "MaxConnectionsPer1_0Server", "64");
            Set(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\FileSystem", "NtfsDisableLastAccessUpdate", 1);
            Set(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Explorer\VisualEffects", "VisualFXSetting", 3);
            // Entries are read once, after all seeding, and Advice reuses this list for every
            // indicator.
            var entries = new PerformanceController(_language, _log).GetPerformanceEntries();

            Dictionary<string, object> Advice(PerformanceIndicator indicator)
            {
                // Single fails if the indicator is missing or appears twice.
                var entry = entries.Single(e => e.Indicator == indicator);
                // A new controller per call picks up facts written later in the test. r?.Name
                // tolerates null items in the returned list.
                var recommendation = new PerformanceRecommendationController(_app, _language, _log).GetRecommendations(entries).Single(r => r?.Name == entry.Name);
                // Keys are reduced to their KeyName, so only the value name and the recommended
                // value are compared.
                return ((PerformanceActionScope)recommendation.ActionScope).RecommendedValues.ToDictionary(v => v.Key.KeyName, v => v.Value);
            }

            // Dictionary equality compares values with Equals, so the CLR type counts.
            // WaitToKillServiceTimeout was seeded as the string "20000" but is expected back as
            // the int 5000, while EnablePrefetcher below stays a string.
            Assert.Equal(new Dictionary<string, object> { { "WaitToKillServiceTimeout", 5000 } }, Advice(PerformanceIndicator.ForceClosingOfProcesses));
            Assert.Equal(new Dictionary<string, object> { { "LowLevelHooksTimeout", 3000 } }, Advice(PerformanceIndicator.ClosingTaskTime));
            Assert.Equal(new Dictionary<string, object> { { "MenuShowDelay", 200 } }, Advice(PerformanceIndicator.SystemMenuShowDelay));
            Assert.Equal(new Dictionary<string, object> { { "EnablePrefetcher", "0" } }, Advice(PerformanceIndicator.Prefetching));
            // MaxConnectionsPerServer, already seeded as 128, is not in the advice. Only the value
            // seeded as "64" is to be raised, as an int.
            Assert.Equal(new Dictionary<string, object> { { "MaxConnectionsPer1_0Server", 128 } }, Advice(PerformanceIndicator.MaximumConnection));
            // unchecked turns 0x80000001 into the int -2147483647. That is the bit pattern of a
            // DWORD with its top bit set, read as a signed int.
            Assert.Equal(new Dictionary<string, object> { { "NtfsDisableLastAccessUpdate", unchecked((int)0x80000001) } }, Advice(PerformanceIndicator.NtfsDisableAccessTimeUpdate));
            Assert.Equal(new Dictionary<string, object> { { "VisualFXSetting", "0" } }, Advice(PerformanceIndicator.WindowsDesignProfile));

            // The user wants the design: best appearance.
            Facts(("hasDesignPerformanceHigh", true));
            // Same indicator and same machine; only the added fact moves the advised
            // VisualFXSetting from "0" to "1".
            Assert.Equal(new Dictionary<string, object> { { "VisualFXSetting", "1" } }, Advice(PerformanceIndicator.WindowsDesignProfile));
        }

        [Fact]
        public void IgnoreItem_MarksARecommendationIgnored_UntilItIsIgnoredAgain()
        {
            Set(Registry.CurrentUser, @"Control Panel\Desktop", "MenuShowDelay", "400");
            var entries = new PerformanceController(_language, _log).GetPerformanceEntries().Where(e => e.Indicator == PerformanceIndicator.SystemMenuShowDelay).ToList();
            var controller = new PerformanceRecommendationController(_app, _language, _log);

            // Filtered to one indicator, the raised MenuShowDelay yields exactly one
            // recommendation.
            var recommendation = (PerformanceRecommendation)controller.GetRecommendations(entries).Single();
            Assert.False(recommendation.Ignore);
            // IgnoreItem takes the performance entry the advice was built from.
            recommendation.IgnoreItem(entries[0]);

            var ignored = (PerformanceRecommendation)controller.GetRecommendations(entries).Single();
            Assert.True(ignored.Ignore);
            // A second IgnoreItem on the ignored item clears the mark. The same controller
            // instance reflects each change, so it does not cache the ignore state.
            ignored.IgnoreItem(entries[0]);
            Assert.False(controller.GetRecommendations(entries).Single().Ignore);
        }
    }
}
