using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AbCommons.Helper;
using AbCommons.Models;
using AbLanguage;
using Microsoft.Win32;
using SystemCrawler;
using SystemCrawler.HddCheck;
using SystemCrawler.Model;
using Xunit;

namespace PCFresh.Tests
{
    /// <summary>
    ///     The crawler's checks against a seeded registry and WMI machine file, and its facts merged with the
    ///     user's answers. The crawl as a whole cannot run here: its system-drive check reads Windows' system
    ///     directory, which Mono leaves empty, so the other checks are called directly.
    /// </summary>
    [Collection("WmiStandIn")]
    public class SystemCrawlerTests
    {
        private readonly Language _language;

        public SystemCrawlerTests()
        {
            TestEnvironment.Init();
            var languageFile = Path.Combine(TestEnvironment.Root, "crawler-language.json");
            File.WriteAllText(languageFile, "{}");
            _language = new Language(languageFile);
        }

        /// <summary>
        ///     Points the WMI stand-in at a machine file holding these classes of root\cimv2 (and further namespaces).
        /// </summary>
        internal static void MachineFile(string cimv2Classes, string otherNamespaces = "")
        {
            var file = Path.Combine(TestEnvironment.Root, "machine-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, "{ \"namespaces\": { \"root\\\\cimv2\": { " + cimv2Classes + " }" + otherNamespaces + " } }");
            Environment.SetEnvironmentVariable("WMI_STANDIN_MACHINE_FILE", file);
        }

        internal static void Service(string name, int start)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\" + name))
            {
                key.SetValue("Type", 0x10);
                key.SetValue("Start", start);
            }
        }

        internal static void Set(RegistryKey hive, string subKey, string name, object value)
        {
            using (var key = hive.CreateSubKey(subKey))
                key.SetValue(name, value);
        }

        [Fact]
        public void Checks_ReadPrintersServicesAutostartsAndRegistry()
        {
            MachineFile("\"Win32_Printer\": [ { \"DeviceID\": \"Office\", \"PortName\": \"USB001\" } ]");
            Service("VMAuthdService", 3);
            Service("MpsSvc", 2);
            Set(Registry.LocalMachine, @"Software\Policies\Microsoft\Windows\WindowsUpdate\AU", "NoAutoUpdate", 1);
            Set(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Services\W32Time\Parameters", "Type", "NoSync");
            Set(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", "ITunes Helper", @"C:\iTunes\iTunesHelper.exe");
            var crawler = new CrawlerService(_language, null);

            Assert.True(crawler.HasPrinter().Value);
            // Installed but not running (there is no service manager here), and not installed.
            Assert.False(crawler.HasVMWare().Value);
            Assert.Null(crawler.UseFirefoxOrThunderbird().Value);
            Assert.True(crawler.HasItunes().Value);
            Assert.False(crawler.IsWinUpdatesEnabled().Value);
            Assert.False(crawler.SyncSystemTimeViaInternet().Value);

            // No firewall policy: the firewall service answers, and the firewall COM object that cannot be made keeps it.
            Assert.False(crawler.IsWinFirewallActive().Value);
            Set(Registry.LocalMachine, @"Software\Policies\Microsoft\WindowsFirewall\StandardProfile", "EnableFirewall", 1);
            Assert.True(crawler.IsWinFirewallActive().Value);
        }

        [Fact]
        public void UserAnswers_ReplaceTheCrawledFacts_SavedAndLoadedBack()
        {
            var app = new AppInformation { CompanyName = "PCFreshTests", AppName = "Crawler" + Guid.NewGuid().ToString("N") };
            var checks = new CrawlerService(_language, null);
            // The facts as the crawl saves them.
            SerializationHelper.JsonSerializeToFile(new List<DiscoveryEntry> { checks.HasMultipleUsers(), checks.HasDesignPerformanceHigh() },
                Path.Combine(ApplicationPathHelper.GetApplicationLocalAppDataPath(app), "customer_settings.json"));
            var crawler = new SystemCrawlerController(app, _language, null);
            Assert.True(crawler.HasSettingsFile());

            crawler.WriteUserDefinedAndSaveToJson(new List<DiscoveryEntry>
            {
                new DiscoveryEntry { Name = "hasMoreUserAccounts", Value = false },
                new DiscoveryEntry { Name = "isSSD", Value = false }
            });
            crawler.WriteUserDefinedAndSaveToJson(new DiscoveryEntry { Name = "isSSD", Value = true });

            var loaded = new SystemCrawlerController(app, _language, null).LoadConfiguration();
            Assert.Equal(new[] { "hasMoreUserAccounts", "hasDesignPerformanceHigh", "isSSD" }, loaded.Select(e => e.Name));
            Assert.Equal(new bool?[] { false, null, true }, loaded.Select(e => e.Value));
            Assert.Equal(new[] { Indication.Other }, loaded[1].Indication);
        }

        [Fact]
        public void HddType_ClassifiesEachVolumeByItsDisk()
        {
            // The volume at "/" (the one DriveInfo knows here) on disk 0; other volumes have no disk in the file.
            MachineFile("\"Win32_LogicalDisk\": [ { \"DeviceID\": \"/\" } ], " +
                "\"Win32_DiskPartition\": [ { \"DeviceID\": \"Disk #0, Partition #0\" } ], " +
                "\"Win32_DiskDrive\": [ { \"DeviceID\": \"0\", \"Index\": { \"uint32\": 0 }, \"InterfaceType\": \"SCSI\", \"Model\": \"Disk\", \"Manufacturer\": \"(Standard disk drives)\", \"SerialNumber\": \" S1 \" } ], " +
                "\"Win32_LogicalDiskToPartition\": [ { \"Antecedent\": { \"ref\": \"Win32_DiskPartition.DeviceID='Disk #0, Partition #0'\" }, \"Dependent\": { \"ref\": \"Win32_LogicalDisk.DeviceID='/'\" } } ], " +
                "\"Win32_DiskDriveToDiskPartition\": [ { \"Antecedent\": { \"ref\": \"Win32_DiskDrive.DeviceID='0'\" }, \"Dependent\": { \"ref\": \"Win32_DiskPartition.DeviceID='Disk #0, Partition #0'\" } } ]",
                ", \"root\\\\Microsoft\\\\Windows\\\\Storage\": { \"MSFT_PhysicalDisk\": [ { \"DeviceId\": \"0\", \"MediaType\": { \"uint16\": 0 }, \"BusType\": { \"uint16\": 11 }, \"SpindleSpeed\": { \"uint32\": 0 } } ] }");

            var drives = new HddType(null).GetDrives().ToList();
            var root = drives.Single(d => d.DI.Name == "/");

            // No media type given: a disk that does not spin is an SSD.
            Assert.Equal(Hdd.HddDeterminedType.SSD, root.DeterminedType);
            Assert.Equal("S1", root.SerialNumber);
            Assert.All(drives.Where(d => d != root), d => Assert.Equal(Hdd.HddDeterminedType.UNSURE, d.DeterminedType));
        }
    }
}
