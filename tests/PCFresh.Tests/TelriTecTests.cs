using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AbLanguage;
using Newtonsoft.Json.Linq;
using TelriTec;
using TelriTec.Helper;
using TelriTec.Models.Hardware;
using Xunit;

namespace PCFresh.Tests
{
    /// <summary>
    /// System information and SMART data read through the WMI stand-in; each test writes its own machine file.
    /// Tests that set WMI_STANDIN_MACHINE_FILE share the collection "WmiStandIn", so they never run at the same time.
    /// </summary>
    [Collection("WmiStandIn")]
    public class TelriTecTests
    {
        private readonly Language _language;

        public TelriTecTests()
        {
            TestEnvironment.Init();
            var languageFile = Path.Combine(TestEnvironment.Root, "telritec-language.json");
            // Only the LithiumIon key is translated. The battery assertion expects that text,
            // while every other reader is checked against keys returned untranslated.
            File.WriteAllText(languageFile, "{ \"Name\": \"English\", \"Culture\": \"en-US\", \"Translations\": { \"TelriTec.Chemistry.LithiumIon\": \"Lithium-ion\" } }");
            _language = new Language(languageFile);
        }

        [Fact]
        public void Hardware_ReadsMainboardProcessorMemorySoundVideoAndBattery()
        {
            // Model = (string)null serializes to a JSON null. Values that need a CIM type go
            // through Cim, while plain strings and bools are written as they are.
            Machine(new
            {
                Win32_BaseBoard = new[] { new { Tag = "Base Board", Caption = "Base Board", Manufacturer = "ASUSTeK", Model = (string)null, Product = "PRIME B450M-A", SerialNumber = "MB-1", Version = "Rev 1.0" } },
                Win32_Processor = new[] { new { DeviceID = "CPU0", Architecture = Cim("uint16", 9), Name = "Ryzen 7", NumberOfCores = Cim("uint32", 8), L3CacheSize = Cim("uint32", 16384), MaxClockSpeed = Cim("uint32", 3600) } },
                Win32_PhysicalMemory = new[]
                {
                    new { Tag = "Physical Memory 0", MemoryType = Cim("uint16", 24), SMBIOSMemoryType = Cim("uint32", 24), Capacity = Cim("uint64", 8589934592) },
                    new { Tag = "Physical Memory 1", MemoryType = Cim("uint16", 0), SMBIOSMemoryType = Cim("uint32", 26), Capacity = Cim("uint64", 17179869184) }
                },
                Win32_SoundDevice = new[] { new { DeviceID = "HDAUDIO\\1", Name = "HDMI Audio", Status = "OK" }, new { DeviceID = "HDAUDIO\\2", Name = "Realtek Audio", Status = "OK" } },
                Win32_VideoController = new[] { new { DeviceID = "VideoController1", Caption = "Radeon RX 580", AdapterRAM = Cim("uint32", 2147483648), VideoArchitecture = Cim("uint16", 5), VideoMemoryType = Cim("uint16", 12), CurrentHorizontalResolution = Cim("uint32", 1920) } },
                Win32_Battery = new[] { new { DeviceID = "1", Name = "Internal", Chemistry = Cim("uint16", 6), DesignCapacity = Cim("uint32", 45000), DesignVoltage = Cim("uint64", 11400), BatteryStatus = Cim("uint16", 2) } }
            });
            var info = new AbInfoController(_language, null);

            var board = info.GetMainboard();
            Assert.Equal(("PRIME B450M-A", "MB-1"), (board.Model, board.Serialnumber));
            var cpu = info.GetProcessor().Single();
            // Architecture 9 maps to the x64 key, while core count and L3 cache pass through
            // unchanged.
            Assert.Equal(("TelriTec.Processor.Architecture.x64", 8u, 16384u), (cpu.Architecture, cpu.NumberOfCores, cpu.L3CacheSize));
            var memory = info.GetMemory();
            // The second module has MemoryType 0 but SMBIOSMemoryType 26, yet is expected as DDR4.
            // The reader must therefore fall back to the SMBIOS code when the plain one is 0. The
            // first module, with 24 in both, comes out as DDR3.
            Assert.Equal(new[] { "TelriTec.Memory.Types.DDR3", "TelriTec.Memory.Types.DDR4" }, memory.Select(m => m.MemoryType));
            // Capacity stays in bytes: 17179869184 in, 17179869184 out.
            Assert.Equal(17179869184ul, memory[1].Size);
            // Of the two sound devices, the expected one is the second listed, not the first.
            Assert.Equal("Realtek Audio", info.GetSoundDevice().Name);
            var video = info.GetVideoController().Single();
            // AdapterRAM is kept as given. VideoArchitecture 5 and VideoMemoryType 12 map to the
            // VGA and SDRAM keys.
            Assert.Equal((2147483648ul, "TelriTec.Graphic.Architecture.VGA", "TelriTec.Graphic.Types.SDRAM", 1920u), (video.RAM, video.Architecture, video.Type, video.CurrentHorizontalResolution));
            var battery = info.GetBattery();
            // DesignCapacity 45000 comes out as 45 and DesignVoltage 11400 as 11, so both are
            // divided by 1000 with the remainder dropped. BatteryStatus 2 maps to the
            // ConnectedToAC key.
            Assert.Equal(("Lithium-ion", 45u, 11ul, "TelriTec.Status.Battery.ConnectedToAC"), (battery.Chemistry, battery.Capacity, battery.Voltage, battery.Status));
        }

        [Fact]
        public void Software_ReadsBiosOperatingSystemComputerSystemCodecsAndVirtualMemory()
        {
            // Machine returns the file path, kept so the flag can be read back after the readers
            // ran.
            var file = Machine(new
            {
                Win32_BIOS = new[] { new { SerialNumber = "BIOS-1", Manufacturer = "AMI", ReleaseDate = Cim("datetime", "20230515000000.000000+000"), SMBIOSBIOSVersion = "3002" } },
                Win32_OperatingSystem = new[] { new { Name = "Windows 10 Pro", Caption = "Microsoft Windows 10 Pro", BuildNumber = "19045", FreePhysicalMemory = Cim("uint64", 8388608), TotalVisibleMemorySize = Cim("uint64", 16777216), RegisteredUser = "Anna", Locale = "0409" } },
                Win32_TimeZone = new[] { new { Caption = "(UTC+01:00) Berlin", DaylightName = "W. Europe Daylight Time" } },
                Win32_ComputerSystem = new[] { new { Name = "DESKTOP-1", Manufacturer = "Contoso", Model = "Tower 5", SystemType = "x64-based PC", UserName = "DESKTOP-1\\anna", AutomaticManagedPagefile = true } },
                Win32_CodecFile = new[] { new { Name = "C:\\Windows\\system32\\msvidc32.dll", Group = "Video", InstallDate = Cim("datetime", "20220101120000.000000+060"), LastModified = Cim("datetime", "20220301120000.000000+060"), FileSize = Cim("uint64", 39424) } },
                Win32_PageFileUsage = new[] { new { Name = "C:\\pagefile.sys", Caption = "C:\\pagefile.sys", CurrentUsage = Cim("uint32", 512), AllocatedBaseSize = Cim("uint32", 4096), PeakUsage = Cim("uint32", 1024) } },
                Win32_PageFileSetting = new[] { new { Name = "C:\\pagefile.sys", InitialSize = Cim("uint32", 0), MaximumSize = Cim("uint32", 0) } }
            });
            var info = new AbInfoController(_language, null);

            // The CIM datetime is expected as its date part alone, in the current culture's short
            // date format.
            Assert.Equal(new DateTime(2023, 5, 15).ToString("d"), info.GetBios().ReleaseDate);
            var os = info.GetOperatingSystem();
            // Both memory figures are multiplied by 1024: 8388608 becomes 8589934592, and 16777216
            // becomes 17179869184.
            Assert.Equal(("19045", 8589934592ul, 17179869184ul), (os.BuildNumber, os.FreeMemory, os.TotalVisibleMemorySize));
            // Locale "0409" is read as hex (0x409 = 1033) and shown as that culture's display
            // name. TimeZone takes DaylightName, not Caption.
            Assert.Equal((new CultureInfo(1033, false).DisplayName, "W. Europe Daylight Time"), (os.Locale, os.TimeZone));
            var system = info.GetSystemInformation();
            Assert.Equal(("DESKTOP-1", "Tower 5", "DESKTOP-1\\anna"), (system.Name, system.Model, system.Username));
            var codec = info.GetCodecs().Single();
            // InstallDate keeps only its date part although the value carries a time and an
            // offset. Group becomes CodecGroup and FileSize becomes Size.
            Assert.Equal((new DateTime(2022, 1, 1).ToString("d"), "Video", 39424ul), (codec.InstallDate, codec.CodecGroup, codec.Size));
            var virtualMemory = info.GetVirtualMemory();
            // Usage figures and Caption come from Win32_PageFileUsage, while the flag comes from
            // Win32_ComputerSystem.
            Assert.Equal((true, 512u, 4096u, 1024u, "C:\\pagefile.sys"), (virtualMemory.AutomaticManagedPagefile, virtualMemory.CurrentUsage, virtualMemory.AllocatedBaseSize, virtualMemory.PeakUsage, virtualMemory.Caption));
            // automatic page-file management was switched off to read the settings, and back on afterwards
            Assert.True((bool)JObject.Parse(File.ReadAllText(file))["namespaces"][@"root\cimv2"]["Win32_ComputerSystem"][0]["AutomaticManagedPagefile"]);
        }

        [Fact]
        public void VirtualMemory_AutomaticPageFileIsSwitchedBackOnWhenAPageFileQueryFails()
        {
            // the machine has no Win32_PageFileUsage class, so its query fails after the flag was switched off
            var file = Machine(new { Win32_ComputerSystem = new[] { new { Name = "DESKTOP-1", AutomaticManagedPagefile = true } } });

            // GetVirtualMemory returns instead of throwing here and still reports the flag as on.
            Assert.True(new AbInfoController(_language, null).GetVirtualMemory().AutomaticManagedPagefile);
            Assert.True((bool)JObject.Parse(File.ReadAllText(file))["namespaces"][@"root\cimv2"]["Win32_ComputerSystem"][0]["AutomaticManagedPagefile"]);
        }

        [Fact]
        public void Periphery_ReadsPrintersMonitorKeyboardPointingDeviceAndCdRom()
        {
            Machine(new
            {
                Win32_Printer = new[] { new { DeviceID = "Office", Caption = "Office", Default = true, Network = false, DriverName = "HP Universal", PortName = "USB001" } },
                Win32_DesktopMonitor = new[] { new { DeviceID = "DesktopMonitor1", Caption = "Generic PnP Monitor", PixelsPerXLogicalInch = Cim("uint32", 96), PixelsPerYLogicalInch = Cim("uint32", 96) } },
                Win32_Keyboard = new[] { new { DeviceID = "HID\\1", Caption = "HID Keyboard Device", Description = "HID Keyboard Device" } },
                Win32_PointingDevice = new[] { new { DeviceID = "HID\\2", Caption = "HID-compliant mouse", DeviceInterface = Cim("uint16", 162), PointingType = Cim("uint16", 3) } },
                Win32_CDROMDrive = new[] { new { DeviceID = "IDE\\CD", Caption = "DVD RW", Drive = "D:", MediaLoaded = false, MediaType = "DVD Writer" } }
            });
            var info = new AbInfoController(_language, null);

            var printer = info.GetPrinter().Single();
            // Default and Network become IsDefault and IsNetwork; PortName passes through.
            Assert.Equal(("Office", true, false, "USB001"), (printer.Caption, printer.IsDefault, printer.IsNetwork, printer.PortName));
            Assert.Equal(96u, info.GetMonitor().Single().PixelsPerXInch);
            Assert.Equal("HID Keyboard Device", info.GetKeyboard().Single().Caption);
            var mouse = info.GetPointingDevice().Single();
            // DeviceInterface 162 and PointingType 3 map to the USB and Mouse keys.
            Assert.Equal(("TelriTec.PointingDevice.Interface.USB", "TelriTec.PointingDevice.Type.Mouse"), (mouse.DeviceInterface, mouse.PointingType));
            var cdrom = info.GetCDROM().Single();
            Assert.Equal(("D:", false, "DVD Writer"), (cdrom.Drive, cdrom.IsMediaLoaded, cdrom.MediaType));
        }

        [Fact]
        public void Drives_ReadsDisksPartitionsLogicalDisksAndTheirAssociations()
        {
            // Partition #0 has no volume; only partition #1 links to C:. The root\WMI namespace is
            // present with empty SMART classes.
            Machine(new
            {
                Win32_DiskDrive = new[] { new { DeviceID = @"\\.\PHYSICALDRIVE0", Caption = "Samsung SSD 860", PNPDeviceID = @"SCSI\DISK&VEN_SAMSUNG\4&1", Size = Cim("uint64", 500105249280), Partitions = Cim("uint32", 2) } },
                Win32_DiskPartition = new[]
                {
                    new { DeviceID = "Disk #0, Partition #0", Name = "Disk #0, Partition #0", Size = Cim("uint64", 104857600), StartingOffset = Cim("uint64", 1048576) },
                    new { DeviceID = "Disk #0, Partition #1", Name = "Disk #0, Partition #1", Size = Cim("uint64", 499000000000), StartingOffset = Cim("uint64", 105906176) }
                },
                Win32_LogicalDisk = new[] { new { DeviceID = "C:", Caption = "C:", DriveType = Cim("uint32", 3), FileSystem = "NTFS", FreeSpace = Cim("uint64", 250000000000) } },
                Win32_DiskDriveToDiskPartition = new[]
                {
                    new { Antecedent = Cim("ref", @"Win32_DiskDrive.DeviceID='\\.\PHYSICALDRIVE0'"), Dependent = Cim("ref", "Win32_DiskPartition.DeviceID='Disk #0, Partition #0'") },
                    new { Antecedent = Cim("ref", @"Win32_DiskDrive.DeviceID='\\.\PHYSICALDRIVE0'"), Dependent = Cim("ref", "Win32_DiskPartition.DeviceID='Disk #0, Partition #1'") }
                },
                Win32_LogicalDiskToPartition = new[] { new { Antecedent = Cim("ref", "Win32_DiskPartition.DeviceID='Disk #0, Partition #1'"), Dependent = Cim("ref", "Win32_LogicalDisk.DeviceID='C:'") } }
            }, new { MSStorageDriver_ATAPISmartData = new object[0], MSStorageDriver_FailurePredictThresholds = new object[0] });
            var info = new AbInfoController(_language, null);

            var disk = info.GetDiskDrives().Single();
            Assert.Equal((@"\\.\PHYSICALDRIVE0", 500105249280ul, 2u), (disk.DeviceId, disk.Size, disk.Partitions));
            // Partitions come back in file order, checked by their starting offsets.
            Assert.Equal(new[] { 1048576ul, 105906176ul }, info.GetPartitions().Select(p => p.StartingOffset));
            var logical = info.GetLogicalDisks().Single();
            // DriveType 3 maps to the LocalDisk key.
            Assert.Equal(("TelriTec.Drive.Type.LocalDisk", "NTFS", 250000000000ul), (logical.DriveType, logical.FileSystem, logical.FreeSpace));
            // Given the disk, GetLogicalDisks is expected to reach C: through both association
            // classes, from disk to partition to volume.
            Assert.Equal("C:", info.GetLogicalDisks(disk).Single().DeviceId);
            // GetDiskDrive walks the same associations backwards, from the volume to its disk.
            var diskOfC = info.GetDiskDrive(logical);
            Assert.Equal((disk.DeviceId, "Samsung SSD 860"), (diskOfC.DeviceId, diskOfC.Caption));
        }

        [Fact]
        public void Drives_VolumeWithoutPartitionHasNoDisk()
        {
            Machine(new
            {
                Win32_DiskDrive = new object[0],
                Win32_DiskPartition = new object[0],
                Win32_LogicalDisk = new[] { new { DeviceID = "D:", Caption = "D:", DriveType = Cim("uint32", 5) } },
                Win32_DiskDriveToDiskPartition = new object[0],
                Win32_LogicalDiskToPartition = new object[0]
            });
            var info = new AbInfoController(_language, null);

            // With no partition link, GetDiskDrive still returns an object; only its DeviceId is
            // null.
            Assert.Null(info.GetDiskDrive(info.GetLogicalDisks().Single()).DeviceId);
        }

        [Fact]
        public void Smart_EachOfTwoDisksGetsItsOwnAttributes()
        {
            // The PNPDeviceIDs are upper-case, while the SMART InstanceNames differ in case and
            // end in _0. Each disk is still expected to get only its own rows, so the match must
            // allow both differences.
            Machine(new
            {
                Win32_DiskDrive = new[]
                {
                    new { DeviceID = @"\\.\PHYSICALDRIVE0", PNPDeviceID = @"SCSI\DISK&VEN_SAMSUNG\4&1&0&000000" },
                    new { DeviceID = @"\\.\PHYSICALDRIVE1", PNPDeviceID = @"SCSI\DISK&VEN_WDC\4&2&0&010000" }
                }
            }, new
            {
                MSStorageDriver_ATAPISmartData = new[]
                {
                    new { InstanceName = @"SCSI\Disk&Ven_Samsung\4&1&0&000000_0", VendorSpecific = Cim("uint8[]", Block(new[] { 5, 0x33, 0, 100, 100, 0, 0 }, new[] { 9, 0x32, 0, 98, 98, 0x10, 0x27 })) },
                    new { InstanceName = @"SCSI\Disk&Ven_WDC\4&2&0&010000_0", VendorSpecific = Cim("uint8[]", Block(new[] { 0xC2, 0x22, 0, 36, 52, 36, 0 })) }
                },
                MSStorageDriver_FailurePredictThresholds = new[]
                {
                    new { InstanceName = @"SCSI\Disk&Ven_Samsung\4&1&0&000000_0", VendorSpecific = Cim("uint8[]", Block(new[] { 5, 10 }, new[] { 9, 0 })) },
                    new { InstanceName = @"SCSI\Disk&Ven_WDC\4&2&0&010000_0", VendorSpecific = Cim("uint8[]", Block(new[] { 0xC2, 0 })) }
                }
            });

            var disks = new AbInfoController(_language, null).GetDiskDrives();

            var first = disks[0].SmartAttributes;
            Assert.Equal(new[] { "ReallocatedSectorsCount", "PowerOnHours" }, first.Select(a => a.Name));
            // Row 9's raw bytes 0x10 and 0x27 are expected as the decimal text "16 39". Attribute
            // 5's threshold is the 10 from the first disk's threshold block.
            Assert.Equal(((byte)10, "16 39"), (first[0].Threshold, first[1].RawValue));
            var temperature = disks[1].SmartAttributes.Single();
            // Id 0xC2 gives the lower-case HexId "c2". Value and worst are 36 and 52, the bytes
            // after the two flag bytes of that row.
            Assert.Equal(("Temperature", "c2", (byte)36, (byte)52), (temperature.Name, temperature.HexId, temperature.Value, temperature.Worst));
        }

        [Fact]
        public void CodeTables_MapWmiMemoryTypesAndBatteryChemistries()
        {
            var memory = new Memory(_language);
            // One Memory object is reused: each code is set and its key read back inside the same
            // lambda. Assert.Equal enumerates the lazy Select in order, so every read sees the
            // code just set. Codes 23 and 30 come back as Unknown.
            var types = new[] { "22", "23", "24", "25", "26", "34", "30" }.Select(code => { memory.MemoryType = code; return memory.MemoryType.Substring("TelriTec.Memory.Types.".Length); });
            Assert.Equal(new[] { "DDR2FBDIMM", "Unknown", "DDR3", "FBD2", "DDR4", "DDR5", "Unknown" }, types);

            // Codes 0 and 9 give an empty string rather than a key, while 1, 2 and 8 map to Other,
            // Unknown and LithiumPolymer.
            var chemistries = new ushort[] { 0, 1, 2, 8, 9 }.Select(code => InfoHelper.ConvertChemistryToString(code, _language));
            Assert.Equal(new[] { "", "TelriTec.Chemistry.Other", "TelriTec.Chemistry.Unknown", "TelriTec.Chemistry.LithiumPolymer", "" }, chemistries);
        }

        /// <summary>
        /// Writes a machine file with the given classes of root\cimv2 (and root\WMI) and points the stand-in at it.
        /// </summary>
        private static string Machine(object cimv2, object wmi = null)
        {
            var file = Path.Combine(TestEnvironment.Root, "wmi-" + Guid.NewGuid().ToString("N") + ".json");
            // JObject.FromObject turns the anonymous objects' property names into WMI class names.
            var namespaces = new JObject { [@"root\cimv2"] = JObject.FromObject(cimv2) };
            if (wmi != null)
                namespaces[@"root\WMI"] = JObject.FromObject(wmi);
            File.WriteAllText(file, new JObject { ["namespaces"] = namespaces }.ToString());
            Environment.SetEnvironmentVariable("WMI_STANDIN_MACHINE_FILE", file);
            return file;
        }

        /// <summary>
        /// Produces {"type": value}; for example, Cim("uint32", 8) serializes as {"uint32": 8}, the
        /// typed form the machine file uses.
        /// </summary>
        private static Dictionary<string, object> Cim(string type, object value) => new Dictionary<string, object> { [type] = value };

        /// <summary>
        /// A 362-byte SMART block: the rows (id, flags, value, worst, raw...) from byte 2 on, 12 bytes each.
        /// </summary>
        private static int[] Block(params int[][] rows)
        {
            // Unused bytes stay 0. Thirty rows fit exactly, since 2 + 12 × 30 = 362.
            var bytes = new int[362];
            for (var i = 0; i < rows.Length; i++)
                rows[i].CopyTo(bytes, 2 + 12 * i);
            // Returned as ints, which Cim labels uint8[] for the JSON.
            return bytes;
        }
    }
}
