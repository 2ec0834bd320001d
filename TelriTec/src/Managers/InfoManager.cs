/*
 * Reads system information through WMI and maps it onto the library's model objects, with one
 * method per device or software class. Every method follows the same path: it creates an
 * InfoModel, fetches the result for one WMISchema entry, and switches on each PropertyData name to
 * copy the value onto a model whose setters often normalise or translate it. Methods returning one
 * model read the Properties of the fetched result directly, while list methods enumerate it and
 * build one model per instance. Error handling differs by method: some catch and log to the
 * injected IAbLog and still return, some catch per item and skip that item, and others let
 * exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Management;
using TelriTec.Helper;
using TelriTec.Models;
using TelriTec.Models.Hardware;
using TelriTec.Models.Periphery;
using TelriTec.Models.Software;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using AbLog.Commons.Properties;

namespace TelriTec.Managers
{
    /// <summary>
    /// Holds only the two injected services, so one instance can serve repeated calls; each method
    /// queries WMI afresh and returns newly built models.
    /// </summary>
    internal class InfoManager
    {
        /// <summary>
        /// Written into every error log entry as CurrentClass.
        /// </summary>
        private const string CLASS_NAME = nameof(InfoManager);
        private readonly IAbLog _log;
        private readonly ILanguage _language;

        internal InfoManager(ILanguage language, IAbLog log)
        {
            _language = language;
            _log = log;
        }

        /// <summary>
        /// Fills one Battery from the Properties of the fetched result; property names without a
        /// case in the switch are ignored.
        /// </summary>
        internal Battery GetBattery()
        {
            // Get operating system class
            InfoModel<Battery> info = new();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.Battery)!;
            var battery = new Battery(_language);

            // The try wraps the whole property loop: the first setter or parse that throws is
            // logged, and the properties after it in the enumeration are never read.
            try
            {
                foreach (PropertyData data in objects.Properties)
                {
                    switch (data.Name)
                    {
                        case BatteryDataNames.NAME:
                            battery.Name = data.Value.ToString()!;
                            break;
                        case BatteryDataNames.DESCRIPTION:
                            battery.Description = data.Value.ToString()!;
                            break;
                        case BatteryDataNames.CHEMISTRY:
                            battery.Chemistry = data.Value.ToString()!;
                            break;
                        case BatteryDataNames.STATUS:
                            // The Status setter translates code N through key N-1, e.g. "2" gives
                            // the ConnectedToAC key; a code outside 1 to 11 throws, and the catch
                            // below logs it.
                            battery.Status = data.Value.ToString()!;
                            break;
                        case BatteryDataNames.DESIGN_CAPACITY:
                            // Going through ToString accepts any boxed integer type; the Capacity
                            // setter then divides by 1000 with integer division, e.g. 48000
                            // becomes 48. A null value throws at ToString.
                            battery.Capacity = uint.Parse(data.Value.ToString()!);
                            break;
                        case BatteryDataNames.DESIGN_VOLTAGE:
                            // The Voltage setter also divides by 1000 and drops the remainder,
                            // e.g. 11100 becomes 11.
                            battery.Voltage = ulong.Parse(data.Value.ToString()!);
                            break;
                        case BatteryDataNames.DEVICE_ID:
                            battery.DeviceId = data.Value.ToString()!;
                            break;
                    }
                }
            }
            catch (Exception sysEx)
            {
                _log.Log(new AbErrorLogEntry
                {
                    CurrentClass = CLASS_NAME,
                    ExceptionType = sysEx.GetType().ToString(),
                    Hints = _language.GetTranslation("TelriTec.Hint.MessageFormat") + sysEx.Message,
                    ErrorLevel = Errorlevel.ERROR,
                    CurrentMethod = nameof(GetBattery),
                    LineOfCode = sysEx.StackTrace!.Substring(sysEx.StackTrace!.IndexOf(":") + 1)
                });
            }
            finally
            {
                // remove objects from memory
                objects.Dispose();
            }

            // Returned in every case; after a logged failure it holds only the fields set before
            // the exception.
            return battery;
        }

        /// <summary>
        /// Copies four text fields. ReleaseDate is stored in its raw WMI form, and the Bios getter
        /// converts it with InfoHelper.ConvertWMIDateTimeFormat each time it is read, whereas Codec
        /// converts its dates when they are set.
        /// </summary>
        internal Bios GetBios()
        {
            // Get operating system class
            InfoModel<Bios> info = new InfoModel<Bios>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.Bios)!;
            var bios = new Bios();
            try
            {
                foreach (PropertyData data in objects.Properties)
                {
                    switch (data.Name)
                    {
                        case BiosDataNames.MANUFACTURER:
                            bios.Manufacturer = data.Value.ToString()!;
                            break;
                        case BiosDataNames.CURRENT_LANGUAGE:
                            bios.CurrentLanguage = data.Value.ToString()!;
                            break;
                        case BiosDataNames.RELEASE_DATE:
                            bios.ReleaseDate = data.Value.ToString()!;
                            break;
                        case BiosDataNames.SMBIOS_VERSION:
                            bios.SMBIOSVersion = data.Value.ToString()!;
                            break;
                    }
                }
            }
            catch (Exception sysEx)
            {
                _log.Log(new AbErrorLogEntry
                {
                    CurrentClass = CLASS_NAME,
                    ExceptionType = sysEx.GetType().ToString(),
                    Hints = _language.GetTranslation("TelriTec.Hint.MessageFormat") + sysEx.Message,
                    ErrorLevel = Errorlevel.ERROR,
                    CurrentMethod = nameof(GetBios),
                    LineOfCode = sysEx.StackTrace!.Substring(sysEx.StackTrace!.IndexOf(":") + 1)
                }); ;
            }
            finally
            {
                // remove objects from memory
                objects.Dispose();
            }

            return bios;
        }

        /// <summary>
        /// Builds one CDROM per enumerated instance, with a try per item: a failing property is
        /// logged, that partly filled CDROM is left out, and enumeration goes on with the next
        /// drive. Each item is disposed in finally whether or not it was added, and the collection
        /// is disposed after the loop.
        /// </summary>
        internal List<CDROM> GetCDROM()
        {
            // Get operating system class
            InfoModel<CDROM> info = new InfoModel<CDROM>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.CDROMDrive)!;
            var optical = new List<CDROM>();

            // Collects every optical drive
            foreach (var item in objects)
            {
                var cdrom = new CDROM();
                try
                {
                    foreach (var sub in item.Properties)
                    {
                        switch (sub.Name)
                        {
                            case CDROMDataNames.CAPTION:
                                // String casts accept null, and CDROM has plain auto-properties,
                                // so a missing caption, drive or manufacturer simply stays null.
                                cdrom.Caption = (String)sub.Value;
                                break;
                            case CDROMDataNames.DRIVE:
                                cdrom.Drive = (String)sub.Value;
                                break;
                            case CDROMDataNames.MANUFACTURER:
                                cdrom.Manufacturer = (String)sub.Value;
                                break;
                            case CDROMDataNames.IS_MEDIA_LOADED:
                                // Unboxing to bool needs a non-null boolean; otherwise the
                                // exception drops this drive through the catch.
                                cdrom.IsMediaLoaded = (bool)sub.Value;
                                break;
                            case CDROMDataNames.MEDIA_TYPE:
                                // when no disk is inserted value is null
                                if (sub.Value != null)
                                    cdrom.MediaType = (string)sub.Value;
                                break;
                            case CDROMDataNames.VOLUME_NAME:
                                cdrom.VolumeName = (String)sub.Value;
                                break;
                        }
                    }
                    // Reached only when every property mapped without an exception; the list
                    // therefore never holds a half-read drive.
                    optical.Add(cdrom);
                }
                catch (Exception sysEx)
                {
                    _log.Log(new AbErrorLogEntry
                    {
                        CurrentClass = CLASS_NAME,
                        ExceptionType = sysEx.GetType().ToString(),
                        Hints = _language.GetTranslation("TelriTec.Hint.MessageFormat") + sysEx.Message,
                        ErrorLevel = Errorlevel.ERROR,
                        CurrentMethod = nameof(GetCDROM),
                        LineOfCode = sysEx.StackTrace!.Substring(sysEx.StackTrace!.IndexOf(":") + 1)
                    });
                }
                finally
                {
                    // remove objects from memory
                    item.Dispose();
                }
            }

            // remove objects from memory
            objects.Dispose();

            return optical;
        }

        /// <summary>
        /// Uses the same per-item try, catch and finally as GetCDROM. Every text field falls back
        /// to String.Empty on null and Size falls back to 0, so a codec is dropped only when a
        /// non-null value fails to convert.
        /// </summary>
        internal List<Codec> GetCodecs()
        {
            // Get operating system class
            InfoModel<Codec> info = new InfoModel<Codec>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.CodecFile)!;
            var codecs = new List<Codec>();

            // Collects every codec
            foreach (var item in objects)
            {
                var codec = new Codec();
                try
                {
                    foreach (var sub in item.Properties)
                    {
                        switch (sub.Name)
                        {
                            case CodecDataNames.CAPTION:
                                codec.Caption = (sub.Value is not null) ? sub.Value.ToString()! : String.Empty;
                                break;
                            case CodecDataNames.DESCRIPTION:
                                codec.Description = (sub.Value is not null) ? sub.Value.ToString()! : String.Empty;
                               break;
                            case CodecDataNames.PATH:
                                codec.FilePath = (sub.Value is not null) ? sub.Value.ToString()! : String.Empty;
                                break;
                            case CodecDataNames.NAME:
                                codec.FileName = (sub.Value is not null) ? sub.Value.ToString()! : String.Empty;
                                break;
                            case CodecDataNames.EXTENSION:
                                codec.FileExtension = (sub.Value is not null) ? sub.Value.ToString()! : String.Empty;
                                break;
                            case CodecDataNames.MANUFACTURER:
                                codec.Manufacturer = (sub.Value is not null) ? sub.Value.ToString()! : String.Empty;
                                break;
                            case CodecDataNames.VERSION:
                                codec.Version = (sub.Value is not null) ? sub.Value.ToString()! : String.Empty;
                                break;
                            case CodecDataNames.INSTALL_DATE:
                                // The InstallDate and LastUpdate setters pass the text through
                                // InfoHelper.ConvertWMIDateTimeFormat at assignment, so the
                                // empty-string fallback also goes through that conversion.
                                codec.InstallDate = (sub.Value is not null) ? sub.Value.ToString()! : String.Empty;
                                break;
                            case CodecDataNames.LAST_UPDATE:
                                codec.LastUpdate = (sub.Value is not null) ? sub.Value.ToString()! : String.Empty;
                                break;
                            case CodecDataNames.SIZE:
                                // Parsed from the text form, so the boxed integer type does not
                                // matter; text that is not an unsigned integer throws
                                // FormatException and the codec is skipped by the catch.
                                codec.Size = (sub.Value is not null) ? ulong.Parse(sub.Value.ToString()!) : 0;
                                break;
                            case CodecDataNames.GROUP:
                                codec.CodecGroup = (sub.Value is not null) ? sub.Value.ToString()! : String.Empty;
                                break;
                        }
                    }
                    codecs.Add(codec);
                }
                catch (Exception sysEx)
                {
                    _log.Log(new AbErrorLogEntry
                    {
                        CurrentClass = CLASS_NAME,
                        ExceptionType = sysEx.GetType().ToString(),
                        Hints = _language.GetTranslation("TelriTec.Hint.MessageFormat") + sysEx.Message,
                        ErrorLevel = Errorlevel.ERROR,
                        CurrentMethod = nameof(GetCodecs),
                        LineOfCode = sysEx.StackTrace!.Substring(sysEx.StackTrace!.IndexOf(":") + 1)
                    }); ;
                }
                finally
                {
                    // remove objects from memory
                    item.Dispose();
                }
            }

            // remove objects from memory
            objects.Dispose();

            return codecs;
        }


        /// <summary>
        /// This method has no try/catch, so a failed cast on a property ends the whole call and
        /// skips the Dispose call at the end.
        /// </summary>
        internal List<DiskDrive> GetDiskDrives()
        {
            // Get operating system class
            InfoModel<DiskDrive> info = new InfoModel<DiskDrive>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.DiskDrive)!;
            var drives = new List<DiskDrive>();

            // Collects every drive
            foreach (var item in objects)
            {
                // One DiskDrive per instance. Its Caption, Description, Firmware, InterfaceType
                // and Manufacturer setters turn null into an empty string, while DeviceId and
                // PNPDeviceID keep null as given.
                var hdd = new DiskDrive();
                foreach (var sub in item.Properties)
                {

                    switch (sub.Name)
                    {
                        case DiskDataNames.BYTES_PER_SECTOR:
                            // Direct unboxing casts: the boxed type must be exactly uint or ulong,
                            // or an InvalidCastException is thrown; null (no media) gives 0.
                            hdd.BytesPerSector = (uint?)sub.Value ?? 0;
                            break;
                        case DiskDataNames.CAPTION:
                            hdd.Caption = (String)sub.Value;
                            break;
                        case DiskDataNames.DEVICE_ID:
                            // Kept unchanged, so a DiskDrive from this list can be passed to
                            // DriveManager.GetLogicalDisksFromDiskDrive, whose object path is
                            // keyed on this same Win32_DiskDrive DeviceID.
                            hdd.DeviceId = (String)sub.Value;
                            break;
                        case DiskDataNames.DESCRIPTION:
                            hdd.Description = (String)sub.Value;
                            break;
                        case DiskDataNames.FIRMWARE_REVISION:
                            hdd.Firmware = (String)sub.Value;
                            break;
                        case DiskDataNames.INTERFACE_TYPE:
                            hdd.InterfaceType = (String)sub.Value;
                            break;
                        case DiskDataNames.MANUFACTURER:
                            hdd.Manufacturer = (String)sub.Value;
                            break;
                        case DiskDataNames.PARTITIONS:
                            hdd.Partitions = (uint)sub.Value;
                            break;
                        case DiskDataNames.PNP_DEVICE_ID:
                            hdd.PNPDeviceID = (String)sub.Value;
                            break;
                        case DiskDataNames.SIZE:
                            hdd.Size = (ulong?)sub.Value ?? 0;
                            break;
                        case DiskDataNames.TOTAL_CYLINDERS:
                            hdd.TotalCylinders = (ulong?)sub.Value ?? 0;
                            break;
                        case DiskDataNames.TOTAL_HEADS:
                            hdd.TotalHeads = (uint?)sub.Value ?? 0;
                            break;
                        case DiskDataNames.TOTAL_TRACKS:
                            hdd.TotalTracks = (ulong?)sub.Value ?? 0;
                            break;
                        case DiskDataNames.TOTAL_SECTORS:
                            hdd.TotalSectors = (ulong?)sub.Value ?? 0;
                            break;
                        case DiskDataNames.TRACKS_PER_CYLINDER:
                            hdd.TracksPerCylinder = (uint?)sub.Value ?? 0;
                            break;
                        case DiskDataNames.SECTORS_PER_TRACK:
                            hdd.SectorsPerTrack = (uint?)sub.Value ?? 0;
                            break;
                    }
                }
                // Added after all its properties are read; SmartAttributes is not set here and
                // stays null.
                drives.Add(hdd);
            }

            // remove objects from memory
            objects.Dispose();

            return drives;
        }


        /// <summary>
        /// Uses a try and finally without a catch: when a cast throws, the current item is disposed
        /// and the exception then propagates to the caller, ending the enumeration.
        /// </summary>
        internal List<Keyboard> GetKeyboard()
        {
            // Get operating system class
            InfoModel<Keyboard> keyboardInfo = new InfoModel<Keyboard>();

            // Get WMI output from operating system class
            var objects = keyboardInfo.GetObject(WMISchema.Keyboard)!;
            var keyboards = new List<Keyboard>();

            // Loop threw every keyboard objects
            foreach (var item in objects)
            {
                var keyboard = new Keyboard();
                try
                {
                    // get keyboards item properties
                    foreach (var property in item.Properties)
                    {
                        switch (property.Name)
                        {
                            case KeyboardDataNames.CAPTION:
                                // String casts accept null, and Keyboard has plain
                                // auto-properties, so a missing caption or description stays null.
                                keyboard.Caption = (string)property.Value;
                                break;
                            case KeyboardDataNames.DESCRIPTION:
                                keyboard.Description = (string)property.Value;
                                break;
                        }
                    }

                    // add keyboard object to the result list
                    keyboards.Add(keyboard);
                }
                finally
                {
                    // clean memory values
                    item.Dispose();
                }
            }

            // clean memory for objects
            objects.Dispose();

            return keyboards;
        }

        /// <summary>
        /// Uses the same property mapping as DriveManager.GetLogicalDisksFromDiskDrive, but over
        /// every instance of the WMISchema.LogicalDisk result. It has no try, so any failing
        /// conversion reaches the caller.
        /// </summary>
        internal List<LogicalDisk> GetLogicalDisks()
        {
            // Get operating system class
            InfoModel<LogicalDisk> info = new InfoModel<LogicalDisk>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.LogicalDisk)!;
            var disks = new List<LogicalDisk>();

            // Collects every drive
            foreach (var item in objects)
            {
                var lDisk = new LogicalDisk(_language);

                foreach (var sub in item.Properties)
                {
                    switch (sub.Name)
                    {
                        case LogicalDataNames.CAPTION:
                            // Caption, DriveType and DeviceId call ToString without a null check,
                            // so a null in any of them throws out of this method, whereas
                            // VolumeName, FileSystem, Size and FreeSpace accept null. Setting
                            // Caption also sets IsSystemDrive.
                            lDisk.Caption = sub.Value.ToString()!;
                            break;
                        case LogicalDataNames.VOLUME_NAME:
                            lDisk.VolumeName = sub.Value?.ToString();
                            break;
                        case LogicalDataNames.DRIVE_TYPE:
                            // The DriveType setter indexes its seven-key table with the code
                            // itself, 0 to 6, e.g. 5 gives the CompactDisc key; larger codes
                            // throw.
                            lDisk.DriveType = sub.Value.ToString()!;
                            break;
                        case LogicalDataNames.FILE_SYSTEM:
                            lDisk.FileSystem = sub.Value?.ToString();
                            break;
                        case LogicalDataNames.SIZE:
                            lDisk.Size = (sub.Value is not null) ? ulong.Parse(sub.Value.ToString()!) : 0;
                            break;
                        case LogicalDataNames.FREE_SPACE:
                            lDisk.FreeSpace = (sub.Value is not null) ? ulong.Parse(sub.Value.ToString()!) : 0;
                            break;
                        case LogicalDataNames.DEVICE_ID:
                            lDisk.DeviceId = sub.Value.ToString()!;
                            break;
                    }
                }

                disks.Add(lDisk);
            }

            // remove objects from memory
            objects.Dispose();

            return disks;
        }

        /// <summary>
        /// Works the same way as GetBattery, but PRODUCT is stored in Model and SERIAL_NUMBER in
        /// Serialnumber. The Motherboard setters map null to empty text, but ToString on a null
        /// value throws first and is logged, leaving the later fields unset.
        /// </summary>
        internal Motherboard GetMainboard()
        {
            // Get operating system class
            InfoModel<Motherboard> info = new InfoModel<Motherboard>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.Board)!;
            var board = new Motherboard();
            try
            {
                foreach (PropertyData data in objects.Properties)
                {
                    switch (data.Name)
                    {
                        case MotherboardDataNames.CAPTION:
                            board.Caption = data.Value.ToString()!;
                            break;
                        case MotherboardDataNames.MANUFACTURER:
                            board.Manufacturer = data.Value.ToString()!;
                            break;
                        case MotherboardDataNames.SERIAL_NUMBER:
                            board.Serialnumber = data.Value.ToString()!;
                            break;
                        case MotherboardDataNames.PRODUCT:
                            board.Model = data.Value.ToString()!;
                            break;
                        case MotherboardDataNames.VERSION:
                            board.Version = data.Value.ToString()!;
                            break;
                    }
                }
            }
            catch (Exception sysEx)
            {
                _log.Log(new AbErrorLogEntry
                {
                    CurrentClass = CLASS_NAME,
                    ExceptionType = sysEx.GetType().ToString(),
                    Hints = _language.GetTranslation("TelriTec.Hint.MessageFormat") + sysEx.Message,
                    ErrorLevel = Errorlevel.ERROR,
                    CurrentMethod = nameof(GetMainboard),
                    LineOfCode = sysEx.StackTrace!.Substring(sysEx.StackTrace!.IndexOf(":") + 1)
                });
            }
            finally
            {
                // remove objects from memory
                objects.Dispose();
            }

            return board;
        }

        /// <summary>
        /// Builds one Memory per module with the same per-item catch as GetCDROM: a failing module
        /// is logged and left out, and the rest are still returned.
        /// </summary>
        internal List<Models.Hardware.Memory> GetMemory()
        {
            // Get operating system class
            InfoModel<Models.Hardware.Memory> info = new InfoModel<Models.Hardware.Memory>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.Memory)!;
            var modules = new List<Models.Hardware.Memory>();

            // Collects every module
            foreach (var item in objects)
            {
                var module = new Models.Hardware.Memory(_language);
                try
                {
                    foreach (var sub in item.Properties)
                    {
                        switch (sub.Name)
                        {
                            case MemoryDataNames.CAPTION:
                                module.Caption = sub.Value.ToString()!;
                                break;
                            case MemoryDataNames.TAG:
                                module.Tag = sub.Value.ToString()!;
                                break;
                            case MemoryDataNames.MANUFACTURER:
                                module.Manufacturer = sub.Value.ToString()!;
                                break;
                            case MemoryDataNames.MEMORY_TYPE:
                                // The MemoryType setter uses the code as an index into its key
                                // table, maps 34 to the DDR5 slot, and shows codes past the table
                                // as unknown; e.g. "26" gives the DDR4 key and "30" the Unknown
                                // key.
                                module.MemoryType = sub.Value.ToString()!;
                                break;
                            case MemoryDataNames.DEVICE_LOCATOR:
                                module.DeviceLocator = sub.Value.ToString()!;
                                break;
                            case MemoryDataNames.SIZE:
                                // Size is unboxed as ulong and ClockSpeed and Speed as uint; the
                                // boxed type must match exactly and be non-null, otherwise the
                                // module is logged and dropped.
                                module.Size = (ulong)sub.Value;
                                break;
                            case MemoryDataNames.CLOCK_SPEED:
                                module.ClockSpeed = (uint)sub.Value;
                                break;
                            case MemoryDataNames.SPEED:
                                module.Speed = (uint)sub.Value;
                                break;
                        };
                    }

                    // Reached only when the whole module mapped, so a logged module never appears
                    // in the result.
                    modules.Add(module);
                }
                catch (Exception sysEx)
                {
                    _log.Log(new AbErrorLogEntry
                    {
                        CurrentClass = CLASS_NAME,
                        ExceptionType = sysEx.GetType().ToString(),
                        Hints = _language.GetTranslation("TelriTec.Hint.MessageFormat") + sysEx.Message,
                        ErrorLevel = Errorlevel.ERROR,
                        CurrentMethod = nameof(GetMemory),
                        LineOfCode = sysEx.StackTrace!.Substring(sysEx.StackTrace!.IndexOf(":") + 1)
                    }); ;
                }
                finally
                {
                    // remove objects from memory
                    item.Dispose();
                }
            }

            // remove objects from memory
            objects.Dispose();

            return modules;
        }

        /// <summary>
        /// Has no try: a failing cast, or a null caption or manufacturer reaching ToString, throws
        /// out of the method. Monitor inherits Caption and Manufacturer from Periphery as plain
        /// auto-properties.
        /// </summary>
        internal List<Monitor> GetMonitor()
        {
            // Get operating system class
            InfoModel<PointingDevice> info = new InfoModel<PointingDevice>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.Monitor)!;
            var monitors = new List<Monitor>();

            // Collects every monitor
            foreach (var item in objects)
            {
                // monitor device
                var monitor = new Monitor();
                foreach (var sub in item.Properties)
                {
                    switch (sub.Name)
                    {
                        case PeripheryDataNames.CAPTION:
                            monitor.Caption = sub.Value.ToString()!;
                            break;
                        case MonitorDataNames.MANUFACTURER:
                            monitor.Manufacturer = sub.Value.ToString()!;
                            break;
                        case MonitorDataNames.PIXELS_PER_X_INCH:
                            // The pixel densities are unboxed as uint, so the boxed value must be
                            // a non-null uint.
                            monitor.PixelsPerXInch = (uint)sub.Value;
                            break;
                        case MonitorDataNames.PIXELS_PER_Y_INCH:
                            monitor.PixelsPerYInch = (uint)sub.Value;
                            break;
                    }
                }

                // Added after all its properties are read; properties WMI did not report keep
                // their defaults, such as 0 for the pixel densities.
                monitors.Add(monitor);
            }

            // remove objects from memory
            objects.Dispose();

            return monitors;
        }

        /// <summary>
        /// Reads one result. Its four memory figures are unboxed as ulong and passed through
        /// InfoHelper.ConvertKiloByteToByte before storage, since OpSystem documents them in bytes.
        /// On an exception the catch logs it and the partly filled OpSystem is returned.
        /// </summary>
        internal OpSystem GetOperatingSystem()
        {
            // Get operating system class
            InfoModel<OpSystem> info = new InfoModel<OpSystem>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.OS)!;
            var os = new OpSystem();
            try
            {
                foreach (PropertyData data in objects.Properties)
                {
                    switch (data.Name)
                    {
                        case OsDataNames.FREE_PHYSICAL_MEMORY:
                            // The unboxing cast needs a boxed ulong; any other boxed type throws
                            // InvalidCastException, which is logged and stops the remaining
                            // properties from being read.
                            os.FreeMemory = InfoHelper.ConvertKiloByteToByte((ulong)data.Value);
                            break;
                        case OsDataNames.CAPTION:
                            os.Caption = data.Value.ToString()!;
                            break;
                        case OsDataNames.MANUFACTURER:
                            os.Manufacturer = data.Value.ToString()!;
                            break;
                        case OsDataNames.BUILD_NUMBER:
                            os.BuildNumber = data.Value.ToString()!;
                            break;
                        case OsDataNames.FREE_SPACE_IN_PAGING_FILES:
                            os.FreeSpaceInPagingFiles = InfoHelper.ConvertKiloByteToByte((ulong)data.Value);
                            break;
                        case OsDataNames.FREE_VIRTUAL_MEMORY:
                            os.FreeVirtualMemory = InfoHelper.ConvertKiloByteToByte((ulong)data.Value);
                            break;
                        case OsDataNames.ARCHITECTURE:
                            os.Architecture = data.Value.ToString()!;
                            break;
                        case OsDataNames.TOTAL_MEMORY:
                            os.TotalVisibleMemorySize = InfoHelper.ConvertKiloByteToByte((ulong)data.Value);
                            break;
                        case OsDataNames.VERSION:
                            os.Version = data.Value.ToString()!;
                            break;
                        case OsDataNames.WINDOWS_DIRECTORY:
                            os.WindowsDirectory = data.Value.ToString()!;
                            break;
                        case OsDataNames.SYSTEM_DIRECTORY:
                            os.SystemDirectory = data.Value.ToString()!;
                            break;
                        case OsDataNames.CURRENT_USER:
                            os.CurrentUser = data.Value.ToString()!;
                            break;
                        case OsDataNames.TIME_ZONE:
                            os.TimeZone = data.Value.ToString()!;
                            break;
                        case OsDataNames.LOCALE:
                            os.Locale = data.Value.ToString()!;
                            break;
                    }
                }
            }
            catch (Exception sysEx)
            {
                _log.Log(new AbErrorLogEntry
                {
                    CurrentClass = CLASS_NAME,
                    ExceptionType = sysEx.GetType().ToString(),
                    Hints = _language.GetTranslation("TelriTec.Hint.MessageFormat") + sysEx.Message,
                    ErrorLevel = Errorlevel.ERROR,
                    CurrentMethod = nameof(GetOperatingSystem),
                    LineOfCode = sysEx.StackTrace!.Substring(sysEx.StackTrace!.IndexOf(":") + 1)
                }); ;
            }

            return os;
        }

        /// <summary>
        /// Builds one DiskPartition per instance with direct casts: Size and StartingOffset must be
        /// boxed ulong values and Name and DeviceId strings, otherwise the exception reaches the
        /// caller.
        /// </summary>
        internal List<DiskPartition> GetPartitions()
        {
            // Get operating system class
            InfoModel<DiskPartition> info = new InfoModel<DiskPartition>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.Partition)!;
            var partitions = new List<DiskPartition>();

            // Collects every drive
            foreach (var item in objects)
            {
                var partition = new DiskPartition();
                foreach (var sub in item.Properties)
                {
                    switch (sub.Name)
                    {
                        case PartitionDataNames.SIZE:
                            partition.Size = (ulong)sub.Value;
                            break;
                        case PartitionDataNames.NAME:
                            partition.Name = (String)sub.Value;
                            break;
                        case PartitionDataNames.DEVICE_ID:
                            partition.DeviceId = (string)sub.Value;
                            break;
                        case PartitionDataNames.STARTING_OFFSET:
                            partition.StartingOffset = (ulong)sub.Value;
                            break;
                    }
                }
                // Added after its properties are read; a partition whose offset or size is missing
                // keeps 0.
                partitions.Add(partition);
            }


            return partitions;
        }


        /// <summary>
        /// Has no try, so an interface or type code that the translating setters cannot map, which
        /// makes them index outside their tables, throws out of the whole call.
        /// </summary>
        internal List<PointingDevice> GetPointingDevice()
        {
            // Get operating system class
            InfoModel<PointingDevice> info = new InfoModel<PointingDevice>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.Mouse)!;
            var pointingDevices = new List<PointingDevice>();

            // Collects every pointing device
            foreach (var item in objects)
            {
                var pointingDevice = new PointingDevice(_language);
                foreach (var sub in item.Properties)
                {
                    switch (sub.Name)
                    {
                        case PointingDeviceDataNames.CAPTION:
                            pointingDevice.Caption = sub.Value.ToString()!;
                            break;
                        case PointingDeviceDataNames.MANUFACTURER:
                            pointingDevice.Manufacturer = sub.Value.ToString()!;
                            break;
                        case PointingDeviceDataNames.DEVICE_INTERFACE:
                            // The DeviceInterface setter maps codes 160 to 162 to the last three
                            // keys and any other code N to key N-1, and stores the translated
                            // text.
                            pointingDevice.DeviceInterface = sub.Value.ToString()!;
                            break;
                        case PointingDeviceDataNames.POINTING_TYPE:
                            // The PointingType setter translates code N through key N-1, so codes
                            // 1 to 9 are accepted.
                            pointingDevice.PointingType = sub.Value.ToString()!;
                            break;
                    }
                }

                pointingDevices.Add(pointingDevice);
            }

            // remove objects from memory
            objects.Dispose();

            return pointingDevices;
        }


        /// <summary>
        /// Uses a try and finally without a catch, like GetKeyboard: the current item is disposed,
        /// then any exception propagates to the caller.
        /// </summary>
        internal List<Printer> GetPrinter()
        {
            // Get operating system class
            InfoModel<Printer> info = new InfoModel<Printer>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.Printer)!;
            var printers = new List<Printer>();

            // Loop threw every printer
            foreach (var item in objects)
            {
                var printer = new Printer();
                try
                {
                    // get printer item properties
                    foreach (var property in item.Properties)
                    {
                        switch (property.Name)
                        {
                            case PrinterDataNames.CAPTION:
                                printer.Caption = (string)property.Value;
                                break;
                            case PrinterDataNames.DRIVER_NAME:
                                printer.DriverName = (string)property.Value;
                                break;
                            case PrinterDataNames.PORT_NAME:
                                printer.PortName = (string)property.Value;
                                break;
                            case PrinterDataNames.DEFAULT:
                                // Both flags are unboxed to bool, so a null or non-boolean value
                                // throws here.
                                printer.IsDefault = (bool)property.Value!;
                                break;
                            case PrinterDataNames.NETWORK:
                                printer.IsNetwork = (bool)property.Value;
                                break;
                        }
                    }

                    // add printer object to the result list
                    printers.Add(printer);
                }
                finally
                {
                    // clean memory values
                    item.Dispose();
                }
            }

            // clean memory for objects
            objects.Dispose();

            return printers;
        }


        /// <summary>
        /// Builds one Processor per instance; the cache sizes, core and thread counts and maximum
        /// clock speed are unboxed as uint and need an exact, non-null uint.
        /// </summary>
        internal List<Processor> GetProcessor()
        {
            // Get operating system class
            InfoModel<Processor> info = new InfoModel<Processor>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.Cpu)!;
            var processors = new List<Processor>();

            // Collects every processor
            foreach (var item in objects)
            {
                var proc = new Processor(_language);
                foreach (var sub in item.Properties)
                {
                    switch (sub.Name)
                    {
                        case ProcessorDataNames.CAPTION:
                            proc.Caption = sub.Value.ToString()!;
                            break;
                        case ProcessorDataNames.NAME:
                            proc.Name = sub.Value.ToString()!;
                            break;
                        case ProcessorDataNames.ARCHICTECTURE:
                            // The Architecture setter uses the code itself as the index, e.g. 9
                            // gives the x64 key and 0 the x86 key; codes of 10 or more use index
                            // 4, an Empty key.
                            proc.Architecture = sub.Value.ToString()!;
                            break;
                        case ProcessorDataNames.MANUFACTURER:
                            proc.Manufacturer = sub.Value.ToString()!;
                            break;
                        case ProcessorDataNames.L2_CACHE_SIZE:
                            proc.L2CacheSize = (uint)sub.Value;
                            break;
                        case ProcessorDataNames.L3_CACHE_SIZE:
                            proc.L3CacheSize = (uint)sub.Value;
                            break;
                        case ProcessorDataNames.NUMBER_OF_CORES:
                            proc.NumberOfCores = (uint)sub.Value;
                            break;
                        case ProcessorDataNames.NUMBER_OF_LOGICAL_PROCESSORS:
                            proc.NumberOfLogicalProcessors = (uint)sub.Value;
                            break;
                        case ProcessorDataNames.MAX_SPEED:
                            proc.MaxClockSpeed = (uint)sub.Value;
                            break;
                    }
                }
                // Added after all its properties are read, before the item is disposed.
                processors.Add(proc);

                // remove objects from memory
                item.Dispose();
            }

            // remove objects from memory
            objects.Dispose();

            return processors;
        }


        /// <summary>
        /// Reads one result and maps Name, Manufacturer and Status as text; unlike Battery, Status
        /// is copied as reported and not translated.
        /// </summary>
        internal SoundCard GetSoundDevice()
        {
            // Get operating system class
            InfoModel<SoundCard> info = new InfoModel<SoundCard>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.SoundDevice)!;
            var sound = new SoundCard();

            try
            {
                foreach (PropertyData data in objects.Properties)
                {
                    switch (data.Name)
                    {
                        case SoundCardDataNames.NAME:
                            sound.Name = data.Value.ToString()!;
                            break;
                        case SoundCardDataNames.MANUFACTURER:
                            sound.Manufacturer = data.Value.ToString()!;
                            break;
                        case SoundCardDataNames.STATUS:
                            sound.Status = data.Value.ToString()!;
                            break;
                    }
                }
            }
            catch (Exception sysEx)
            {
                _log.Log(new AbErrorLogEntry
                {
                    CurrentClass = CLASS_NAME,
                    ExceptionType = sysEx.GetType().ToString(),
                    Hints = _language.GetTranslation("TelriTec.Hint.MessageFormat") + sysEx.Message,
                    ErrorLevel = Errorlevel.ERROR,
                    CurrentMethod = nameof(GetSoundDevice),
                    LineOfCode = sysEx.StackTrace!.Substring(sysEx.StackTrace!.IndexOf(":") + 1)
                }); ;
            }
            finally
            {
                // remove objects from memory
                objects.Dispose();
            }

            return sound;
        }

        /// <summary>
        /// Reads one result with the same catch, log and return pattern; a null value on any mapped
        /// property throws in ToString, is logged, and leaves the properties after it unset.
        /// </summary>
        internal ComputerSystem GetSystemInformation()
        {
            // Get operating system class
            InfoModel<ComputerSystem> info = new InfoModel<ComputerSystem>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.SystemInformation)!;
            var system = new ComputerSystem();

            try
            {
                foreach (PropertyData data in objects.Properties)
                {
                    switch (data.Name)
                    {
                        case SystemDataNames.MANUFACTURER:
                            system.Manufacturer = data.Value.ToString()!;
                            break;
                        case SystemDataNames.MODEL:
                            system.Model = data.Value.ToString()!;
                            break;
                        case SystemDataNames.TYPE:
                            system.SystemType = data.Value.ToString()!;
                            break;
                        case SystemDataNames.USERNAME:
                            system.Username = data.Value.ToString()!;
                            break;
                        case SystemDataNames.NAME:
                            system.Name = data.Value.ToString()!;
                            break;
                    }
                }
            }
            catch (Exception sysEx)
            {
                _log.Log(new AbErrorLogEntry
                {
                    CurrentClass = CLASS_NAME,
                    ExceptionType = sysEx.GetType().ToString(),
                    Hints = _language.GetTranslation("TelriTec.Hint.MessageFormat") + sysEx.Message,
                    ErrorLevel = Errorlevel.ERROR,
                    CurrentMethod = nameof(GetSystemInformation),
                    LineOfCode = sysEx.StackTrace!.Substring(sysEx.StackTrace!.IndexOf(":") + 1)
                }); ;
            }
            finally
            {
                // remove objects from memory
                objects.Dispose();
            }

            return system;
        }


        /// <summary>
        /// Uses the same per-item catch as GetCDROM. Numbers are read through ToString and Parse,
        /// so the boxed integer type does not matter, but a null value on any property other than
        /// refresh rate and video mode throws, and that controller is logged and left out.
        /// </summary>
        internal List<GraphicController> GetVideoController()
        {
            // Get operating system class
            InfoModel<GraphicController> info = new InfoModel<GraphicController>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.GraphicController)!;
            var controllers = new List<GraphicController>();

            // Loop threw every video controllers
            foreach (var item in objects)
            {
                var ctrl = new GraphicController(_language);
                try
                {
                    // get video controllers item properties
                    foreach (var property in item.Properties)
                    {
                        switch (property.Name)
                        {
                            case VideoDataNames.CAPTION:
                                ctrl.Caption = property!.Value!.ToString()!;
                                break;
                            case VideoDataNames.BITS_PER_PIXEL:
                                // uint.Parse also throws OverflowException for text above
                                // uint.MaxValue, which is logged like any other failure.
                                ctrl.BitsPerPixel = uint.Parse(property!.Value!.ToString()!);
                                break;
                            case VideoDataNames.DRIVER_VERSION:
                                ctrl.DriverVersion = property!.Value!.ToString()!;
                                break;
                            case VideoDataNames.ARCHITECTURE:
                                // The Architecture setter maps code 160 to the PC98 key at index
                                // 12 and code N to key N-1, with 0 also falling to index 0; e.g. 5
                                // gives the VGA key.
                                ctrl.Architecture = property!.Value!.ToString()!;
                                break;
                            case VideoDataNames.RAM:
                                ctrl.RAM = ulong.Parse(property!.Value!.ToString()!);
                                break;
                            case VideoDataNames.CURRENT_HORIZONTAL_RESOLUTION:
                                ctrl.CurrentHorizontalResolution = uint.Parse(property!.Value!.ToString()!);
                                break;
                            case VideoDataNames.CURRENT_VERTICAL_RESOLUTION:
                                ctrl.CurrentVerticalResolution = uint.Parse(property!.Value!.ToString()!);
                                break;
                            case VideoDataNames.TYPE:
                                // The Type setter translates code N through key N-1, e.g. 3 gives
                                // the VRAM key; code 0 or above 13 throws and drops the
                                // controller.
                                ctrl.Type = property!.Value!.ToString()!;
                                break;
                            case VideoDataNames.CURRENT_NUMBER_OF_COLORS:
                                ctrl.CurrentNumberOfColors = ulong.Parse(property!.Value!.ToString()!);
                                break;
                            case VideoDataNames.CURRENT_REFRESH_RATE:
                                // When value max is available, value is returned as null
                                if(property.Value != null)
                                    ctrl.CurrentRefreshRate = uint.Parse(property!.Value!.ToString()!);
                                break;
                            case VideoDataNames.DISPLAY_DRIVERS:
                                ctrl.InstalledDisplayDrivers = property!.Value!.ToString()!;
                                break;
                            case VideoDataNames.VIDEO_MODE_DESCRIPTION:
                                // When value max is available, value is returned as null
                                if(property.Value != null)
                                    ctrl.VideoModeDescription = property!.Value!.ToString()!;
                                else
                                    ctrl.VideoModeDescription = string.Empty;
                                break;
                        }
                    }

                    // add video controller object to the result list
                    controllers.Add(ctrl);
                }
                catch (Exception sysEx)
                {
                    _log.Log(new AbErrorLogEntry
                    {
                        CurrentClass = CLASS_NAME,
                        ExceptionType = sysEx.GetType().ToString(),
                        Hints = _language.GetTranslation("TelriTec.Hint.MessageFormat") + sysEx.Message,
                        ErrorLevel = Errorlevel.ERROR,
                        CurrentMethod = nameof(GetVideoController),
                        LineOfCode = sysEx.StackTrace!.Substring(sysEx.StackTrace!.IndexOf(":") + 1)
                    }); ;
                } 
                finally
                {
                    // clean memory values
                    item.Dispose();
                }
            }

            // clean memory for objects
            objects.Dispose();

            return controllers;
        }



        /// <summary>
        /// Reads one result: all five sizes are unboxed as uint and the managed flag as bool, and
        /// exact boxed types are required. The values are stored as reported, with no unit
        /// conversion, unlike the memory figures in GetOperatingSystem.
        /// </summary>
        internal VirtualMemory GetVirtualMemory()
        {
            // Get operating system class
            InfoModel<VirtualMemory> info = new InfoModel<VirtualMemory>();

            // Get WMI output from operating system class
            var objects = info.GetObject(WMISchema.Pagefile)!;
            var vMemory = new VirtualMemory();

            try
            {
                foreach (PropertyData data in objects.Properties)
                {
                    switch (data.Name)
                    {
                        case PagefileDataNames.ALLOCATED_BASE_SIZE:
                            // A null or differently typed value throws here; the catch logs it and
                            // the VirtualMemory keeps only the fields set before it.
                            vMemory.AllocatedBaseSize = (uint)data.Value;
                            break;
                        case PagefileDataNames.CAPTION:
                            vMemory.Caption = data.Value.ToString()!;
                            break;
                        case PagefileDataNames.CURRENT_USAGE:
                            vMemory.CurrentUsage = (uint)data.Value;
                            break;
                        case PagefileDataNames.AUTOMATIC_MANAGED_PAGEFILE:
                            vMemory.AutomaticManagedPagefile = (bool)data.Value;
                            break;
                        case PagefileDataNames.PEAK_USAGE:
                            vMemory.PeakUsage = (uint)data.Value;
                            break;
                        case PagefileDataNames.INITIAL_SIZE:
                            vMemory.InitialSize = (uint)data.Value;
                            break;
                        case PagefileDataNames.MAXIMUM_SIZE:
                            vMemory.MaximumSize = (uint)data.Value;
                            break;
                    }
                }
            }
            catch (Exception sysEx)
            {
                _log.Log(new AbErrorLogEntry
                {
                    CurrentClass = CLASS_NAME,
                    ExceptionType = sysEx.GetType().ToString(),
                    Hints = _language.GetTranslation("TelriTec.Hint.MessageFormat") + sysEx.Message,
                    ErrorLevel = Errorlevel.ERROR,
                    CurrentMethod = nameof(GetVirtualMemory),
                    LineOfCode = sysEx.StackTrace!.Substring(sysEx.StackTrace!.IndexOf(":") + 1)
                }); ;
            }
            finally
            {
                // remove objects from memory
                objects.Dispose();
            }

            return vMemory;
        }
    }
}
