/*
 * Collects a snapshot of this Windows machine's hardware, software and peripheral devices by
 * reading WMI classes and copying selected properties into model objects. The class implements the
 * three information interfaces. Every public method follows the same pattern: create an empty
 * model or list, enumerate the instances of one WMI class, read each property through the
 * GetWMIObject extension with the shared log, and return whatever was filled before any
 * ManagementException, which is logged instead of thrown. Video memory can be corrected from a
 * registry lookup run through PowerShell, and GetVirtualMemory briefly changes a system setting
 * while it reads page file data. The methods share no state beyond the log and language given to
 * the constructor, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.Json;
using TelriTec.Helper;
using TelriTec.Models;
using TelriTec.Models.Hardware;
using TelriTec.Models.Interfaces;
using TelriTec.Models.Periphery;
using TelriTec.Models.Software;

using AbLanguage.Interface;
using AbLog.Commons.Interfaces;

namespace TelriTec
{
    /// <summary>
    /// Provides functionalities to Get info from WMI.
    /// </summary>
    public class InfoManager :
        IHardwareInformation,
        ISoftwareInformation,
        IPeripheryInformation
    {
        /// <summary>
        /// Optional logger; every use goes through the null-conditional operator, so a null log
        /// only silences messages and never throws.
        /// </summary>
        private readonly IAbLog _log;
        /// <summary>
        /// Language handed to the models that take it and to the chemistry conversion; it is stored
        /// as given, without a null check.
        /// </summary>
        private readonly ILanguage _language;

        /// <summary>
        /// Stores both dependencies and does no WMI work, so construction cannot fail on a machine
        /// without WMI access.
        /// </summary>
        public InfoManager(
            ILanguage language,
            IAbLog log)
        {
            _language = language;
            _log = log;
        }

        #region IHardwareInformation: Gets instance and all its properties.
        /// <summary>
        /// Gets instances and all their properties from "battery" via WMI.
        /// </summary>
        /// <returns></returns>
        public Battery GetBattery()
        {
            // The returned battery keeps its default values when the machine reports no
            // Win32_Battery instance, for example on a desktop.
            var info = new Battery(_language);

            // Unlike the other methods, this one also catches every other exception type, so
            // GetBattery never throws; any failure is logged and the partly filled object is
            // returned.
            try
            {
                var wmiClass = new ManagementClass("Win32_Battery");

                // Only the first instance is read because of the break below, so on a machine with
                // two batteries the second is ignored.
                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    info.Name = wmiObject.GetWMIObject<string>("Name", _log);
                    // The numeric Chemistry code is turned into text by InfoHelper with the
                    // current language, while the other numeric codes in this class are stored as
                    // plain number strings.
                    info.Chemistry = InfoHelper.ConvertChemistryToString(wmiObject.GetWMIObject<ushort>("Chemistry", _log), _language);
                    info.DeviceId = wmiObject.GetWMIObject<string>("DeviceId", _log);
                    info.Capacity = wmiObject.GetWMIObject<uint>("DesignCapacity", _log);
                    info.Voltage = wmiObject.GetWMIObject<ulong>("DesignVoltage", _log);
                    // BatteryStatus is kept as its numeric code in text form, for example 2
                    // becomes "2".
                    info.Status = wmiObject.GetWMIObject<ushort>("BatteryStatus", _log).ToString();

                    // Leaves the loop after the first instance, so its values are never
                    // overwritten by a later one.
                    break;
                }
            }
            catch (ManagementException ex)
            {
                // ErrorInformation is the WMI error object; it is written with the class name so
                // the log shows which query failed.
                _log?.Error($"Win32_Battery - {ex.ErrorInformation}");
            }
            catch (Exception ex)
            {
                _log?.Error(ex);
            }

            return info;
        }


        /// <summary>
        /// Gets instances and all of their properties from WMI.
        /// </summary>
        /// <returns></returns>
        public List<Memory> GetMemory()
        {
            // Holds one Memory entry per module found; on an exception partway through, the
            // entries already added are still returned.
            var information = new List<Memory>();

            try
            {
                var wmiClass = new ManagementClass("Win32_PhysicalMemory");

                // Each Win32_PhysicalMemory instance becomes a separate entry, so a machine with
                // four modules yields a list of four.
                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    var memoryType = wmiObject.GetWMIObject<ushort>("MemoryType", _log);

                    // When MemoryType is 0, SMBIOSMemoryType is used instead. Like the other
                    // properties it is read through the helper, so a null or missing value is
                    // logged and shows as unknown (0).
                    var info = new Memory(_language)
                    {
                        Size = wmiObject.GetWMIObject<ulong>("Capacity", _log),
                        Caption = wmiObject.GetWMIObject<string>("Caption", _log),
                        ClockSpeed = wmiObject.GetWMIObject<uint>("ConfiguredClockSpeed", _log),
                        DeviceLocator = wmiObject.GetWMIObject<string>("DeviceLocator", _log),
                        Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log),
                        MemoryType = memoryType > 0
                            ? memoryType.ToString()
                            : wmiObject.GetWMIObject<uint>("SMBIOSMemoryType", _log).ToString(),
                        Speed = wmiObject.GetWMIObject<uint>("Speed", _log),
                        Tag = wmiObject.GetWMIObject<string>("Tag", _log)
                    };

                    // Added only after the whole object is built, so a module whose read throws
                    // never appears half filled in the list.
                    information.Add(info);
                }
            }
            catch (ManagementException ex)
            {
                // Only ManagementException is caught here, so other exception types leave the
                // method.
                _log?.Error($"Win32_PhysicalMemory - {ex.ErrorInformation}");
            }

            return information;
        }

        /// <summary>
        /// Gets instances and all their properties from "Processor" via WMI.
        /// </summary>
        /// <returns></returns>
        public List<Processor> GetProcessor()
        {
            // One Processor per Win32_Processor instance; a two-socket machine yields two entries,
            // each with its own core counts.
            var information = new List<Processor>();
            try
            {
                var wmiClass = new ManagementClass("Win32_Processor");

                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    var info = new Processor(_language)
                    {
                        Architecture = wmiObject.GetWMIObject<ushort>("Architecture", _log).ToString(),
                        Caption = wmiObject.GetWMIObject<string>("Caption", _log),
                        L2CacheSize = wmiObject.GetWMIObject<uint>("L2CacheSize", _log),
                        L3CacheSize = wmiObject.GetWMIObject<uint>("L3CacheSize", _log),
                        Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log),
                        Name = wmiObject.GetWMIObject<string>("Name", _log),
                        NumberOfCores = wmiObject.GetWMIObject<uint>("NumberOfCores", _log),
                        NumberOfLogicalProcessors = wmiObject.GetWMIObject<uint>("NumberOfLogicalProcessors", _log),
                        MaxClockSpeed = wmiObject.GetWMIObject<uint>("MaxClockSpeed", _log)
                    };

                    information.Add(info);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_Processor - {ex.ErrorInformation}");
            }

            return information;
        }

        /// <summary>
        /// Builds a single SoundCard even though several sound devices may exist.
        /// </summary>
        public SoundCard GetSoundDevice()
        {
            var information = new SoundCard();
            try
            {
                var wmiClass = new ManagementClass("Win32_SoundDevice");
                // No break here, so each instance overwrites the three fields and the last device
                // enumerated wins; with no devices the returned object keeps its defaults.
                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    information.Name = wmiObject.GetWMIObject<string>("Name", _log);
                    information.Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log);
                    information.Status = wmiObject.GetWMIObject<string>("Status", _log);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_SoundDevice - {ex.ErrorInformation}");
            }
            return information;
        }
        #endregion

        #region Software, Periphery Information: Gets instance and its properties.
        /// <summary>
        /// Gets instances and all their properties from "BIOS" via WMI.
        /// </summary>
        /// <returns></returns>
        public Bios GetBios()
        {
            // Bios stays at its defaults when no instance is returned or the query fails before
            // the first one.
            var info = new Bios();

            try
            {
                var wmiClass = new ManagementClass("Win32_BIOS");

                // A loop over instances, although the values of the last instance end up in the
                // result.
                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    info.CurrentLanguage = wmiObject.GetWMIObject<string>("CurrentLanguage", _log);
                    info.Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log);
                    info.ReleaseDate = wmiObject.GetWMIObject<string>("ReleaseDate", _log);
                    info.SMBIOSVersion = wmiObject.GetWMIObject<string>("SMBIOSBIOSVersion", _log);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_BIOS - {ex.ErrorInformation}");
            }

            return info;
        }


        /// <summary>
        /// Gets instances and all of their property values from "WMI" via "Win32_Baseboard".
        /// </summary>
        /// <returns></returns>
        public Motherboard GetMainboard()
        {
            // Returned with default values if Win32_BaseBoard yields nothing.
            var information = new Motherboard();

            try
            {
                var wmiClass = new ManagementClass("Win32_BaseBoard");

                // Every instance overwrites the same fields, so only the last board enumerated is
                // reported.
                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    information.Caption = wmiObject.GetWMIObject<string>("Caption", _log);
                    information.Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log);
                    // WMI leaves Win32_BaseBoard.Model empty; the board's model name is in Product.
                    information.Model = wmiObject.GetWMIObject<string>("Product", _log);
                    information.Serialnumber = wmiObject.GetWMIObject<string>("Serialnumber", _log);
                    information.Version = wmiObject.GetWMIObject<string>("Version", _log);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_BaseBoard - {ex.ErrorInformation}");
            }
            
            return information;
        }


        /// <summary>
        /// Gets instances and all of their property values from "WMI" via "Win32_Printer".
        /// </summary>
        /// <returns></returns>
        public List<Printer> GetPrinter()
        {
            // One Printer per installed printer queue, including network printers, which the
            // Network flag marks.
            var information = new List<Printer>();
            try
            {
                var wmiClass = new ManagementClass("Win32_Printer");

                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    // Default and Network are read as booleans, so the default printer is the
                    // entry with IsDefault set to true.
                    var info = new Printer
                    {
                        Caption = wmiObject.GetWMIObject<string>("Caption", _log),
                        IsDefault = wmiObject.GetWMIObject<bool>("Default", _log),
                        IsNetwork = wmiObject.GetWMIObject<bool>("Network", _log),
                        DriverName = wmiObject.GetWMIObject<string>("DriverName", _log),
                        PortName = wmiObject.GetWMIObject<string>("PortName", _log),
                    };

                    information.Add(info);
                }
            }
            catch (ManagementException ex)
            {
                // The class name in this message runs straight into the error text, with no
                // separator.
                _log?.Error($"Win32_Printer{ex.ErrorInformation}");
            }

            return information;
        }


        /// <summary>
        /// Gets instances and all of their property values from "WMI" via "Win32_DesktopMonitor".
        /// </summary>
        /// <returns></returns>
        public List<Monitor> GetMonitor()
        {
            // One Monitor per Win32_DesktopMonitor instance, with the logical pixels per inch for
            // each axis kept separately.
            var information = new List<Monitor>();
            try
            {
                var wmiClass = new ManagementClass("Win32_DesktopMonitor");

                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    var info = new Monitor
                    {
                        Caption = wmiObject.GetWMIObject<string>("Caption", _log),
                        Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log),
                        PixelsPerXInch = wmiObject.GetWMIObject<uint>("PixelsPerXLogicalInch", _log),
                        PixelsPerYInch = wmiObject.GetWMIObject<uint>("PixelsPerYLogicalInch", _log),
                    };

                    information.Add(info);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_DesktopMonitor - {ex.ErrorInformation}");
            }

            return information;
        }
        #endregion


        /// <summary>
        /// Gets instances and all their properties from "VideoController" via WMI.
        /// </summary>
        /// <returns></returns>
        public List<GraphicController> GetVideoController()
        {
            // Each video controller becomes one entry, and RAM may be replaced by a registry value
            // when WMI reports a value near the 32-bit limit.
            var information = new List<GraphicController>();

            try
            {
                var wmiClass = new ManagementClass("Win32_VideoController");

                // Stays null until the registry has been read successfully, so the PowerShell call
                // runs at most once per successful lookup; if it fails, the next large adapter
                // tries again.
                IEnumerable<HardwareInformationVideoAdapter> adapters = null;

                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    //Workaround because Win32_VideoController does return only 4GB as max. video memory since it is from an uint
                    var caption = wmiObject.GetWMIObject<string>("Caption", _log);
                    // Widened to ulong so it can hold registry sizes above 4 GB, for example
                    // 8589934592 for an 8 GB card.
                    ulong ram = wmiObject.GetWMIObject<uint>("AdapterRAM", _log);
                    // Threshold of 4,000,000,000 bytes, just under the uint maximum of
                    // 4,294,967,295; a reported 4293918720 goes to the registry lookup, while
                    // 2147483648 (2 GB) is trusted as is.
                    if (ram >= 4000000000ul)
                    {
                        //Only if video adapter's memory size reaches the 4 GB limit of the uint
                        if (adapters == null)
                        { 
                            //Fetch only once
                            try
                            {
                                // Reads the adapter name and 64-bit memory size from the registry
                                // subkeys whose names start with 0, decodes names stored as UTF-16
                                // bytes and trims trailing null characters, then wraps the results
                                // in an array so the JSON is always a list, even for one adapter.
                                // Result blocks until PowerShell ends.
                                var (success, output, error) = PowershellHelper.ExecutePowershellCommand("$adapterMemory = (Get-ItemProperty -Path 'HKLM:\\SYSTEM\\ControlSet001\\Control\\Class\\{4d36e968-e325-11ce-bfc1-08002be10318}\\0*' -Name 'HardwareInformation.AdapterString', 'HardwareInformation.qwMemorySize' -Exclude PSPath -ErrorAction SilentlyContinue)\r\n$adapters = foreach ($adapter in $adapterMemory) {\r\n  $modelRaw = $adapter.'HardwareInformation.AdapterString'\r\n  if ($modelRaw -is [byte[]]) {\r\n    $model = [System.Text.Encoding]::Unicode.GetString($modelRaw).TrimEnd([char]0)\r\n  } else {\r\n    $model = [string]$modelRaw\r\n  }\r\n  [PSCustomObject] @{\r\n    Model=$model\r\n    RAM=$adapter.'HardwareInformation.qwMemorySize'\r\n  }\r\n}\r\nConvertTo-Json -InputObject @($adapters)", _log).Result;
                                // The tuple reports success, the JSON output and the error text;
                                // only a successful run is parsed.
                                if (success)
                                {
                                    // JsonSerializer matches property names case-sensitively by
                                    // default, so the Model and RAM names built in the script must
                                    // match the properties of HardwareInformationVideoAdapter.
                                    adapters = JsonSerializer.Deserialize<List<HardwareInformationVideoAdapter>>(output);
                                } else {
                                    // A failed script is logged as info, not as an error, and the
                                    // WMI value is kept.
                                    _log?.Info($"Video adapter memory size could not be retrieved from Registry: {error}");
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception from running the script or parsing its output is
                                // logged here and does not stop the enumeration; the adapter keeps
                                // the WMI value.
                                _log?.Error("Error while trying to receive video adapter memory size from Registry", ex);
                            }
                        }
                        // When the lookup failed, adapters is still null and the WMI value of
                        // about 4 GB is kept.
                        if (adapters != null)
                        {
                            // Matches on an exact, case-sensitive comparison of the registry name
                            // with the WMI caption; with two identical cards, both get the first
                            // registry entry's size.
                            var registryAdapter = adapters.FirstOrDefault(x => x.Model.Equals(caption));
                            if (registryAdapter != null)
                            {
                                // An entry without qwMemorySize deserializes RAM as null, so the
                                // WMI value stays in that case.
                                if (registryAdapter.RAM.HasValue)
                                {
                                    ram = registryAdapter.RAM.Value;
                                }
                            }
                        }
                    }

                    // RAM holds either the WMI value or the registry override chosen above; the
                    // other fields come straight from WMI, with numeric codes stored as number
                    // strings.
                    var adapter = new GraphicController(_language)
                    {
                        Caption = caption,
                        Architecture = wmiObject.GetWMIObject<ushort>("VideoArchitecture", _log).ToString(),
                        BitsPerPixel = wmiObject.GetWMIObject<uint>("CurrentBitsPerPixel", _log),
                        CurrentHorizontalResolution = wmiObject.GetWMIObject<uint>("CurrentHorizontalResolution", _log),
                        CurrentVerticalResolution = wmiObject.GetWMIObject<uint>("CurrentVerticalResolution", _log),
                        CurrentNumberOfColors = wmiObject.GetWMIObject<ulong>("CurrentNumberOfColors", _log),
                        CurrentRefreshRate = wmiObject.GetWMIObject<uint>("CurrentRefreshRate", _log),
                        DriverVersion = wmiObject.GetWMIObject<string>("DriverVersion", _log),
                        RAM = ram,
                        Type = wmiObject.GetWMIObject<ushort>("VideoMemoryType", _log).ToString(),
                        InstalledDisplayDrivers = wmiObject.GetWMIObject<string>("InstalledDisplayDrivers", _log),
                        VideoModeDescription = wmiObject.GetWMIObject<string>("VideoModeDescription", _log)
                    };

                    information.Add(adapter);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_VideoController - {ex.ErrorInformation}");
            }

            return information;
        }


        /// <summary>
        /// Gets instances and all of their property values from "OpSystem".
        /// </summary>
        /// <returns></returns>
        public OpSystem GetOperatingSystem()
        {
            // A single OpSystem filled from two WMI classes; on a failure in the first, the time
            // zone is not read.
            var information = new OpSystem();

            try
            {
                #region Operating System
                // Win32_OperatingSystem normally yields one instance; if there were more, the last
                // would win.
                var wmiClassOpSystem = new ManagementClass("Win32_OperatingSystem");
                foreach (var wmiObject in wmiClassOpSystem.GetInstances().Cast<ManagementObject>())
                {
                    information.Caption = wmiObject.GetWMIObject<string>("Caption", _log);
                    information.Version = wmiObject.GetWMIObject<string>("Version", _log);
                    information.BuildNumber = wmiObject.GetWMIObject<string>("BuildNumber", _log);
                    information.Architecture = wmiObject.GetWMIObject<string>("OSArchitecture", _log);
                    information.Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log);
                    information.WindowsDirectory = wmiObject.GetWMIObject<string>("WindowsDirectory", _log);
                    information.SystemDirectory = wmiObject.GetWMIObject<string>("SystemDirectory", _log);
                    // WMI reports the four memory values in kilobytes; the model holds bytes.
                    information.FreeMemory = wmiObject.GetWMIObject<ulong>("FreePhysicalMemory", _log) * 1024;
                    information.FreeSpaceInPagingFiles = wmiObject.GetWMIObject<ulong>("FreeSpaceInPagingFiles", _log) * 1024;
                    information.FreeVirtualMemory = wmiObject.GetWMIObject<ulong>("FreeVirtualMemory", _log) * 1024;
                    information.CurrentUser = wmiObject.GetWMIObject<string>("RegisteredUser", _log);
                    information.TotalVisibleMemorySize = wmiObject.GetWMIObject<ulong>("TotalVisibleMemorySize", _log) * 1024;
                    // Locale is a hexadecimal string, so "0407" is parsed with base 16 to 1031 and
                    // turned into a culture display name without user overrides; a format or
                    // culture error here is not a ManagementException and leaves the method.
                    information.Locale = new System.Globalization.CultureInfo(Convert.ToInt32(wmiObject.GetWMIObject<string>("Locale", _log), 16), false).DisplayName;
                }

                // Read inside the same try, so an error here is logged under the
                // Win32_OperatingSystem label.
                var wmiClassTimeZone = new ManagementClass("Win32_TimeZone");
                foreach (var wmiObject in wmiClassTimeZone.GetInstances().Cast<ManagementObject>())
                {
                    // DaylightName is stored as the time zone text, and the last instance found
                    // wins.
                    information.TimeZone = wmiObject.GetWMIObject<string>("DaylightName", _log);
                }
                #endregion
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_OperatingSystem - {ex.ErrorInformation}");
            }

            return information;
        }


        /// <summary>
        /// Gets instances and all their properties from "DiskDrive" via WMI.
        /// </summary>
        /// <returns></returns>
        public List<DiskDrive> GetDiskDrives()
        {
            // One DiskDrive per physical drive, each with its S.M.A.R.T. attributes added after
            // the WMI fields.
            var information = new List<DiskDrive>();
            try
            {
                var wmiClass = new ManagementClass("Win32_DiskDrive");

                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    // Geometry values are copied as reported; Size comes separately from WMI and
                    // is not computed from them.
                    var info = new DiskDrive
                    {
                        Caption = wmiObject.GetWMIObject<string>("Caption", _log),
                        Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log),
                        InterfaceType = wmiObject.GetWMIObject<string>("InterfaceType", _log),
                        Firmware = wmiObject.GetWMIObject<string>("FirmwareRevision", _log),
                        Description = wmiObject.GetWMIObject<string>("Description", _log),
                        Partitions = wmiObject.GetWMIObject<uint>("Partitions", _log),
                        TotalHeads = wmiObject.GetWMIObject<uint>("TotalHeads", _log),
                        TotalCylinders = wmiObject.GetWMIObject<ulong>("TotalCylinders", _log),
                        TotalSectors = wmiObject.GetWMIObject<ulong>("TotalSectors", _log),
                        TotalTracks = wmiObject.GetWMIObject<ulong>("TotalTracks", _log),
                        BytesPerSector = wmiObject.GetWMIObject<uint>("BytesPerSector", _log),
                        SectorsPerTrack = wmiObject.GetWMIObject<uint>("SectorsPerTrack", _log),
                        TracksPerCylinder = wmiObject.GetWMIObject<uint>("TracksPerCylinder", _log),
                        Size = wmiObject.GetWMIObject<ulong>("Size", _log),
                        PNPDeviceID = wmiObject.GetWMIObject<string>("PNPDeviceID", _log),
                        DeviceId = wmiObject.GetWMIObject<string>("DeviceID", _log)
                    };

                    // Called after the object initializer so the helper gets the drive with all
                    // its WMI fields, such as DeviceId and PNPDeviceID, already set.
                    info.SmartAttributes = SmartDataHelper.GetSmartData(info, _log);
                    information.Add(info);
                }
            }
            catch (ManagementException ex)
            {
                // An exception from the S.M.A.R.T. helper that is not a ManagementException is not
                // caught here.
                _log?.Error($"Win32_DiskDrive - {ex.ErrorInformation}");
            }

            return information;
        }


        /// <summary>
        /// Gets instances and all their properties from "DiskPartition" via WMI.
        /// </summary>
        /// <returns></returns>
        public List<DiskPartition> GetPartitions()
        {
            // One DiskPartition per partition; StartingOffset and Size are taken from WMI as
            // reported.
            var information = new List<DiskPartition>();

            try
            {
                var wmiClass = new ManagementClass("Win32_DiskPartition");
                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    // DeviceID is read with its WMI casing and stored in DeviceId.
                    var info = new DiskPartition
                    {
                        Name = wmiObject.GetWMIObject<string>("Name", _log),
                        Size = wmiObject.GetWMIObject<ulong>("Size", _log),
                        DeviceId = wmiObject.GetWMIObject<string>("DeviceID", _log),
                        StartingOffset = wmiObject.GetWMIObject<ulong>("StartingOffset", _log),
                    };
                    information.Add(info);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_DiskPartition - {ex.ErrorInformation}");
            }

            return information;
        }


        /// <summary>
        /// Gets instances and all their properties from "LogicalDisk" via WMI.
        /// </summary>
        /// <returns></returns>
        public List<LogicalDisk> GetLogicalDisks()
        {
            // One LogicalDisk per drive letter, including removable and network drives that WMI
            // reports.
            var information = new List<LogicalDisk>();

            try
            {
                var wmiClass = new ManagementClass("Win32_LogicalDisk");

                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    // DriveType is stored as its numeric code in text form, for example 3 becomes
                    // "3".
                    var info = new LogicalDisk(_language)
                    {
                        Caption = wmiObject.GetWMIObject<string>("Caption", _log),
                        Size = wmiObject.GetWMIObject<ulong>("Size", _log),
                        DriveType = wmiObject.GetWMIObject<uint>("DriveType", _log).ToString(),
                        VolumeName = wmiObject.GetWMIObject<string>("VolumeName", _log),
                        FreeSpace = wmiObject.GetWMIObject<ulong>("FreeSpace", _log),
                        FileSystem = wmiObject.GetWMIObject<string>("FileSystem", _log),
                        DeviceId = wmiObject.GetWMIObject<string>("DeviceID", _log)
                    };

                    information.Add(info);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_LogicalDisk - {ex.ErrorInformation}");
            }

            return information;
        }


        /// <summary>
        /// Gets instances and all of their properties from WMI via "Win32_ComputerSystem".
        /// </summary>
        /// <returns></returns>
        public ComputerSystem GetSystemInformation()
        {
            // ComputerSystem stays at its defaults if no instance is returned.
            var information = new ComputerSystem();

            try
            {
                var wmiClass = new ManagementClass("Win32_ComputerSystem");

                // Win32_ComputerSystem normally yields one instance; each field is overwritten if
                // more appear.
                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    information.Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log);
                    information.Model = wmiObject.GetWMIObject<string>("Model", _log);
                    information.Name = wmiObject.GetWMIObject<string>("Name", _log);
                    information.SystemType = wmiObject.GetWMIObject<string>("SystemType", _log);
                    information.Username = wmiObject.GetWMIObject<string>("Username", _log);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_ComputerSystem - {ex.ErrorInformation}");
            }

            return information;
        }


        /// <summary>
        /// Gets instances and all of their property values from WMI via "Win32_keyboard".
        /// </summary>
        /// <returns></returns>
        public List<Keyboard> GetKeyboard()
        {
            // One Keyboard per instance, holding only its caption and description.
            var information = new List<Keyboard>();

            try
            {
                var wmiClass = new ManagementClass("Win32_Keyboard");

                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    var info = new Keyboard
                    {
                        Caption = wmiObject.GetWMIObject<string>("Caption", _log),
                        Description = wmiObject.GetWMIObject<string>("Description", _log),
                    };

                    information.Add(info);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_Keyboard - {ex.ErrorInformation}");
            }

            return information;
        }


        /// <summary>
        /// Gets instances and all of their property values from WMI via  "Win32_PointingDevice".
        /// </summary>
        /// <returns></returns>
        public List<PointingDevice> GetPointingDevice()
        {
            // One PointingDevice per mouse, touchpad or similar device WMI lists.
            var information = new List<PointingDevice>();

            try
            {
                var wmiClass = new ManagementClass("Win32_PointingDevice");

                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    // DeviceInterface and PointingType are kept as numeric codes in text form and
                    // are not turned into names here.
                    var info = new PointingDevice(_language)
                    {
                        Caption = wmiObject.GetWMIObject<string>("Caption", _log),
                        DeviceInterface = wmiObject.GetWMIObject<ushort>("DeviceInterface", _log).ToString(),
                        Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log),
                        PointingType = wmiObject.GetWMIObject<ushort>("PointingType", _log).ToString(),
                    };

                    information.Add(info);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_PointingDevice - {ex.ErrorInformation}");
            }

            return information;
        }


        /// <summary>
        /// Gets instances and all of their properties from "CodecFile" via WMI.
        /// </summary>
        /// <returns></returns>
        public List<Codec> GetCodecs()
        {
            // Enumerating Win32_CodecFile can return many entries, one for each codec file
            // registered.
            var information = new List<Codec>();

            try
            {
                var wmiClass = new ManagementClass("Win32_CodecFile");

                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    // Install and modification dates are kept as the raw WMI strings, and the size
                    // comes from FileSize in bytes.
                    var info = new Codec
                    {
                        Caption = wmiObject.GetWMIObject<string>("Caption", _log),
                        Description = wmiObject.GetWMIObject<string>("Description", _log),
                        FilePath = wmiObject.GetWMIObject<string>("Path", _log),
                        FileName = wmiObject.GetWMIObject<string>("FileName", _log),
                        FileExtension = wmiObject.GetWMIObject<string>("Extension", _log),
                        InstallDate = wmiObject.GetWMIObject<string>("InstallDate", _log),
                        LastUpdate = wmiObject.GetWMIObject<string>("LastModified", _log),
                        Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log),
                        Size = wmiObject.GetWMIObject<ulong>("FileSize", _log),
                        Version = wmiObject.GetWMIObject<string>("Version", _log),
                        CodecGroup = wmiObject.GetWMIObject<string>("Group", _log)
                    };
                    information.Add(info);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_CodecFile - {ex.ErrorInformation}");
            }

            return information;
        }


        /// <summary>
        /// Gets instances and all their properties from "Cdrom" via WMI.
        /// </summary>
        /// <returns></returns>
        public List<CDROM> GetCDROM()
        {
            // One CDROM per optical drive; IsMediaLoaded shows whether a disc is present.
            var information = new List<CDROM>();

            try
            {
                var wmiClass = new ManagementClass("Win32_CDROMDrive");

                foreach (var wmiObject in wmiClass.GetInstances().Cast<ManagementObject>())
                {
                    // Drive holds the drive letter WMI reports; VolumeName is read from the
                    // inserted medium.
                    var info = new CDROM
                    {
                        Caption = wmiObject.GetWMIObject<string>("Caption", _log),
                        Drive = wmiObject.GetWMIObject<string>("Drive", _log),
                        IsMediaLoaded = wmiObject.GetWMIObject<bool>("MediaLoaded", _log),
                        Manufacturer = wmiObject.GetWMIObject<string>("Manufacturer", _log),
                        MediaType = wmiObject.GetWMIObject<string>("MediaType", _log),
                        VolumeName = wmiObject.GetWMIObject<string>("VolumeName", _log)
                    };

                    information.Add(info);
                }
            }
            catch (ManagementException ex)
            {
                _log?.Error($"Win32_CDROMDrive - {ex.ErrorInformation}");
            }

            return information;
        }


        /// <summary>
        /// Gets Virtual Memory Information.
        /// </summary>
        /// <returns></returns>
        public VirtualMemory GetVirtualMemory()
        {
            // Combines values from three WMI classes into one VirtualMemory; with several page
            // files, the values of the last one enumerated are kept.
            var virtualMemory = new VirtualMemory();

            try
            {
                // Kept in a variable because the same class is enumerated again in the finally
                // block to restore the setting.
                var csClass = new ManagementClass("Win32_ComputerSystem");

                // Records whether this method switched automatic page file management off, so the
                // finally block turns it back on only in that case.
                var managedPageFile = false;

                foreach (var wmiObject in csClass.GetInstances().Cast<ManagementObject>())
                {
                    // Keeps the value read before any change, so the result reports the user's
                    // real setting even though it is changed below.
                    virtualMemory.AutomaticManagedPagefile = wmiObject.GetWMIObject<bool>("AutomaticManagedPagefile", _log);

                    // Only a true setting is changed; when it is already false, WMI is only read.
                    if (virtualMemory.AutomaticManagedPagefile)
                    {
                        managedPageFile = true;
                        // Get refreshes the instance before the change, so Put writes current data
                        // with only this flag altered; Put needs the rights to change system
                        // settings and throws a ManagementException without them.
                        wmiObject.Get();
                        wmiObject["AutomaticManagedPagefile"] = false;
                        // If this Put throws, the inner try has not been entered, so no restore
                        // runs; the flag keeps its old value because the write failed.
                        wmiObject.Put();
                    }
                }

                // Everything read while the flag is off sits in this try, so the finally block
                // runs on both success and failure.
                try
                {
                    // Usage values come from the live page file; the last instance overwrites the
                    // earlier ones.
                    var pfuClass = new ManagementClass("Win32_PageFileUsage");

                    foreach (var wmiObject in pfuClass.GetInstances().Cast<ManagementObject>())
                    {
                        virtualMemory.CurrentUsage = wmiObject.GetWMIObject<uint>("CurrentUsage", _log);
                        virtualMemory.AllocatedBaseSize = wmiObject.GetWMIObject<uint>("AllocatedBaseSize", _log);
                        virtualMemory.PeakUsage = wmiObject.GetWMIObject<uint>("PeakUsage", _log);
                        virtualMemory.Caption = wmiObject.GetWMIObject<string>("Caption", _log);
                    }

                    // The configured sizes come from a separate class, read after the usage
                    // values.
                    var pfsClass = new ManagementClass("Win32_PageFileSetting");
                
                    // InitialSize and MaximumSize stay at their defaults if no
                    // Win32_PageFileSetting instance is returned.
                    foreach (var wmiObject in pfsClass.GetInstances().Cast<ManagementObject>())
                    {
                        virtualMemory.InitialSize = wmiObject.GetWMIObject<uint>("InitialSize", _log);
                        virtualMemory.MaximumSize = wmiObject.GetWMIObject<uint>("MaximumSize", _log);
                    }
                }
                finally
                {
                    // Restores only what this call changed, so a system that had the flag off
                    // stays unchanged.
                    if (managedPageFile)
                    {
                        // The instances are fetched again instead of reusing the ones from the
                        // first loop, and each is refreshed with Get before writing.
                        foreach (var wmiObject in csClass.GetInstances().Cast<ManagementObject>())
                        {
                            wmiObject.Get();
                            // Sets the flag back to true and saves it with Put; a failure here is
                            // a ManagementException and is logged by the outer catch.
                            wmiObject["AutomaticManagedPagefile"] = true;
                            wmiObject.Put();
                        }
                    }
                }
            }
            catch (ManagementException ex)
            {
                // Only ManagementException is caught here. If it is thrown after the flag was
                // switched off, the finally block above has already switched it back on.
                _log?.Error($"virtual memory - {ex.ErrorInformation}");
            }

            // Returns whatever values were read, even when the page file queries failed partway.
            return virtualMemory;
        }

        /// <summary>
        /// Holds one registry entry from the PowerShell JSON output; the property names must match
        /// the keys the script writes.
        /// </summary>
        private class HardwareInformationVideoAdapter
        {
            public string Model { get; set; }

            /// <summary>
            /// Nullable, so an adapter without a memory size value deserializes to null instead of
            /// failing, and GetVideoController keeps the WMI value for it.
            /// </summary>
            public ulong? RAM { get; set; }

            /// <summary>
            /// JsonSerializer builds instances through this parameterless constructor and then sets
            /// the properties.
            /// </summary>
            public HardwareInformationVideoAdapter()
            {

            }
        }
    }
}
