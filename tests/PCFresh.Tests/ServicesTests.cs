/*
 * Checks AbServiceController against service keys seeded straight into the registry's Services
 * key. The constructor writes five keys per test, and the tests read start types back, change
 * them, look up names, and remove a key under a held service object. The keys exist only in the
 * registry, so results show what the controller derives from Type, Start and DelayedAutostart
 * alone.
 */
using System.Linq;
using DorraVik;
using DorraVik.Model.Enums;
using Microsoft.Win32;
using Xunit;

namespace PCFresh.Tests
{
    public class ServicesTests
    {
        private const string ServicesKey = @"SYSTEM\CurrentControlSet\Services\";
        private readonly AbServiceController _controller;

        public ServicesTests()
        {
            TestEnvironment.Init();
            // Type 0x10 and 0x20 are the Win32 own-process and share-process types, and 0x1 is a
            // kernel driver. Start 2, 3 and 4 are automatic, manual and disabled. DelayedAutostart
            // 1 turns the automatic start into a delayed one.
            Seed("pcfsvcauto", 0x10, 2, 0);
            Seed("pcfsvcdelayed", 0x20, 2, 1);
            Seed("pcfsvcmanual", 0x10, 3, null);
            Seed("pcfsvcoff", 0x10, 4, null);
            Seed("pcfsvcdriver", 0x1, 3, null);
            _controller = new AbServiceController(null);
        }

        private static void Seed(string name, int type, int start, int? delayed)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServicesKey + name))
            {
                key.SetValue("Type", type);
                key.SetValue("Start", start);
                if (delayed.HasValue)
                {
                    key.SetValue("DelayedAutostart", delayed.Value);
                }
            }
        }

        [Fact]
        public void ListsWin32ServicesWithTheirStartTypes()
        {
            var services = _controller.GetAllServices().Where(s => s.Name.StartsWith("pcfsvc")).ToDictionary(s => s.Name);

            Assert.Equal(ServiceStartType.Automatic, services["pcfsvcauto"].StartMode);
            Assert.Equal(ServiceStartType.AutomaticDelayedStart, services["pcfsvcdelayed"].StartMode);
            Assert.Equal(ServiceStartType.Manual, services["pcfsvcmanual"].StartMode);
            Assert.Equal(ServiceStartType.Disabled, services["pcfsvcoff"].SelectedStartMode);
            // The driver key is left out because of its Type; its Start of 3 matches the listed
            // manual service.
            Assert.False(services.ContainsKey("pcfsvcdriver"));
            Assert.False(services["pcfsvcauto"].IsRunning);
        }

        [Theory]
        [InlineData("pcfsvcmanual", ServiceStartType.AutomaticWithDelay)]
        [InlineData("pcfsvcdelayed", ServiceStartType.Automatic)]
        [InlineData("pcfsvcauto", ServiceStartType.Disabled)]
        public void ChangedStartTypeIsReadBack(string name, ServiceStartType startMode)
        {
            var service = _controller.GetService(name);
            var before = service.StartMode;

            Assert.Equal(0u, service.ChangeStartMode(startMode).StatusCode);

            // The service object keeps the start mode it was read with; only a new GetService sees
            // the change.
            Assert.Equal(before, service.StartMode);
            Assert.Equal(startMode, _controller.GetService(name).StartMode);
        }

        [Fact]
        public void GetServiceFindsInstalledServicesOnly()
        {
            Assert.Null(_controller.GetService("pcfsvcnotinstalled"));
            Assert.Null(_controller.GetService("pcfsvcdriver"));
            // Lookup ignores case: PcfSvcManual finds the key seeded as pcfsvcmanual.
            Assert.Equal(ServiceStartType.Manual, _controller.GetService("PcfSvcManual").StartMode);
        }

        [Fact]
        public void ChangingARemovedServiceFails()
        {
            var service = _controller.GetService("pcfsvcoff");
            Registry.LocalMachine.DeleteSubKeyTree(ServicesKey + "pcfsvcoff");

            // The object was fetched before its key was deleted. Changing it afterwards returns a
            // nonzero status, 8 here, instead of throwing.
            Assert.Equal(8u, service.ChangeStartMode(ServiceStartType.Manual).StatusCode);
            Assert.Null(_controller.GetService("pcfsvcoff"));
        }
    }
}
