using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AbCommons.Models;
using AbLanguage;
using DorraVik;
using DorraVik.Model.Enums;
using JalbeTro;
using JalbeTro.Model;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using PerformanceManager;
using PerformanceManager.Models;
using Xunit;

namespace PCFresh.Tests
{
    /// <summary>
    /// Backups of service and performance changes (as the dashboard tiles make them) in a temp app-data folder, and
    /// system restore points on the WMI stand-in. Shares the collection "WmiStandIn" with the other machine-file tests.
    /// </summary>
    [Collection("WmiStandIn")]
    public class BackupTests
    {
        private const string Service = "pcfbackupsvc";
        private const string Control = @"SYSTEM\CurrentControlSet\Control";
        private const string Performance = "Close processes";
        private readonly Language _language;
        private readonly BackupController _controller;

        public BackupTests()
        {
            TestEnvironment.Init();
            var languageFile = Path.Combine(TestEnvironment.Root, "backup-language.json");
            // GetPerformanceEntry looks the setting up by this translated name, and "Backup"
            // becomes the prefix of each backup's name.
            File.WriteAllText(languageFile, "{ \"Translations\": { \"JalbeTro.Backup\": \"Backup\", \"PerformanceManager.PerformanceIndicator.ForceClosingOfProcesses\": \"" + Performance + "\" } }");
            _language = new Language(languageFile);
            // A GUID in the app name gives each instance its own app-data folder, so GetBackups
            // starts empty.
            var app = new AppInformation { CompanyName = "Contoso", AppName = "PCFresh-" + Guid.NewGuid().ToString("N") };
            _controller = new BackupController(app, _language, null);
            using (var key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\" + Service))
            {
                key.SetValue("Type", 0x10);
                // The test expects this seeded start value to read back as "Manual" in a backup's
                // old value.
                key.SetValue("Start", 3);
            }
            using (var key = Registry.LocalMachine.CreateSubKey(Control))
                key.SetValue("WaitToKillServiceTimeout", "5000");
        }

        [Fact]
        public void TwoChangesOnOneDay_AreBackedUpListedAndRestoredToTheDaysStart()
        {
            // The first call records Manual and "5000" as old values. The second would record
            // Disabled and "2000", but both calls fall on one day and are merged into a single
            // backup. That backup keeps the first old values and the last new ones, Automatic and
            // "20000".
            _controller.Backup(new List<BackupEntry> { ChangeService(ServiceStartType.Disabled), ChangePerformance("2000") });
            _controller.Backup(new List<BackupEntry> { ChangeService(ServiceStartType.Automatic), ChangePerformance("20000") });

            var backup = _controller.GetBackups().Single();
            Assert.Equal("Backup " + DateTime.Now.ToShortDateString(), backup.Name);
            Assert.Equal(new[] { "Manual", "5000" }, backup.Entries.Select(e => e.OldValue[0].ToString()));
            Assert.Equal(new[] { "Automatic", "20000" }, backup.Entries.Select(e => e.NewValue[0].ToString()));

            // Restoring the merged backup returns to the state before the day's first change, not
            // the state before the second.
            _controller.Restore(backup);

            Assert.Equal(ServiceStartType.Manual, new AbServiceController(null).GetService(Service).StartMode);
            using (var key = Registry.LocalMachine.OpenSubKey(Control))
                Assert.Equal("5000", key.GetValue("WaitToKillServiceTimeout"));
        }

        [Fact]
        public void DeletedBackup_IsNoLongerListed()
        {
            _controller.Backup(new List<BackupEntry> { ChangeService(ServiceStartType.Disabled) });

            // Single also asserts that one Backup call makes exactly one listed backup.
            _controller.Delete(_controller.GetBackups().Single());

            Assert.Empty(_controller.GetBackups());
        }

        [Fact]
        public void CreatedRestorePoint_IsFoundAsTheInitialOne()
        {
            var machine = Machine("{ \"ReturnValue\": { \"uint32\": 0 } }, \"addsInstance\": { \"SequenceNumber\": \"next\", \"CreationTime\": \"now\" }");
            // The seeded "Windows Update" point does not count as an initial backup.
            Assert.False(_controller.InitialBackupExists());

            _controller.CreateRestorePoint();

            Assert.True(_controller.InitialBackupExists());
            // The created point is the second SystemRestore instance, after the seeded one.
            var created = (JObject)JObject.Parse(File.ReadAllText(machine))["namespaces"][@"root\default"]["SystemRestore"][1];
            Assert.Equal(6, (int)created["SequenceNumber"]["uint32"]);
            Assert.Equal(0, (int)created["RestorePointType"]["uint32"]);
        }

        [Fact]
        public async Task FailedRestorePoint_EndsTheWait_AndIsNotInitial()
        {
            Machine("{ \"ReturnValue\": { \"uint32\": 1 } }");

            // A failed creation must not block: the creation task has to finish before the
            // 10-second delay. Assert.Same checks this by comparing it with the task WhenAny
            // returns.
            var creation = Task.Run(_controller.CreateRestorePoint);
            Assert.Same(creation, await Task.WhenAny(creation, Task.Delay(10000)));
            Assert.False(_controller.InitialBackupExists());
        }

        /// <summary>
        /// Changes the service's start type as the service tile does: the backup entry holds the type from before.
        /// </summary>
        private BackupEntry ChangeService(ServiceStartType startMode)
        {
            var service = new AbServiceController(null).GetService(Service);
            // The entry is built before ChangeStartMode, so its OldValue holds the start type from
            // before the change, stored as the enum's name.
            var entry = new BackupEntry { Name = service.Name, Type = BackupTargetType.Service, OldValue = new object[] { service.StartMode.ToString() }, NewValue = new object[] { startMode.ToString() } };
            service.ChangeStartMode(startMode);
            return entry;
        }

        /// <summary>
        /// Changes the performance setting as the performance tile does: the backup entry holds the value from before.
        /// </summary>
        private BackupEntry ChangePerformance(string value)
        {
            var setting = (RegistryPerformanceEntry)new PerformanceController(_language, null).GetPerformanceEntry(Performance);
            var entry = new BackupEntry { Name = setting.Name, Type = BackupTargetType.Performance, OldValue = new[] { setting.RegKeyItems[0].CurrentValue }, NewValue = new object[] { value } };
            // The value is written only after the entry is built, for the same reason as in
            // ChangeService.
            setting.RegKeyItems[0].SetValue(value);
            return entry;
        }

        /// <summary>
        /// A machine file with one older restore point (sequence number 5) whose CreateRestorePoint returns the given
        /// "out" part; points the stand-in at it.
        /// </summary>
        private static string Machine(string method)
        {
            var file = Path.Combine(TestEnvironment.Root, "wmi-" + Guid.NewGuid().ToString("N") + ".json");
            // The doubled escaping yields root\\default in the JSON text, which parses to the
            // namespace name root\default that the restore point test reads back.
            File.WriteAllText(file, "{ \"namespaces\": { \"root\\\\default\": { \"SystemRestore\": [ { \"SequenceNumber\": { \"uint32\": 5 }, " +
                "\"Description\": \"Windows Update\", \"CreationTime\": { \"datetime\": \"20240101120000.000000+000\" } } ] } }, " +
                "\"methods\": { \"root\\\\default:SystemRestore.CreateRestorePoint\": { \"in\": { \"Description\": \"string\", " +
                "\"RestorePointType\": \"uint32\", \"EventType\": \"uint32\" }, \"out\": " + method + " } } }");
            Environment.SetEnvironmentVariable("WMI_STANDIN_MACHINE_FILE", file);
            return file;
        }
    }
}
