using System;
using System.Collections.Generic;
using System.IO;
using System.Management;

using AbLog.Commons.Interfaces;

namespace SystemCrawler.HddCheck
{
    /// <summary>
    /// Tells for each volume whether it lies on an SSD. A volume is followed through WMI to its
    /// physical disk (Win32_LogicalDisk → Win32_DiskPartition → Win32_DiskDrive), whose storage
    /// entry (MSFT_PhysicalDisk) gives the media type, bus type and spindle speed.
    /// </summary>
    internal class HddType
    {
        #region Constants
        private const string StorageScope = @"root\Microsoft\Windows\Storage";
        private const ushort MediaTypeHdd = 3;
        private const ushort MediaTypeSsd = 4;
        private const ushort BusTypeUsb = 7;
        #endregion

        private readonly IAbLog _log;

        public HddType(IAbLog log)
        {
            _log = log;
        }

        /// <summary>
        /// One <see cref="Hdd"/> per volume. A volume whose disk cannot be found, or whose disk
        /// tells neither its media type nor its rotation, stays UNSURE.
        /// </summary>
        public IEnumerable<Hdd> GetDrives()
        {
            var drives = new List<Hdd>();
            foreach (var driveInfo in DriveInfo.GetDrives())
            {
                var hdd = new Hdd { DI = driveInfo };
                try
                {
                    Classify(hdd);
                }
                catch (ManagementException e)
                {
                    _log?.Error("Drive type of " + driveInfo.Name + " could not be determined", e);
                }
                drives.Add(hdd);
            }
            return drives;
        }

        /// <summary>
        /// A USB disk is PROBABLY_USB; otherwise the media type decides, and where it is not
        /// given, the rotation (none means SSD).
        /// </summary>
        private void Classify(Hdd hdd)
        {
            var deviceId = hdd.DI.Name.TrimEnd('\\');
            foreach (var partition in Query(null, "ASSOCIATORS OF {Win32_LogicalDisk.DeviceID='" + deviceId + "'} WHERE AssocClass = Win32_LogicalDiskToPartition"))
            {
                foreach (var disk in Query(null, "ASSOCIATORS OF {Win32_DiskPartition.DeviceID='" + partition["DeviceID"] + "'} WHERE AssocClass = Win32_DiskDriveToDiskPartition"))
                {
                    hdd.InternalDriveIndex = Convert.ToInt32(disk["Index"]);
                    hdd.Model = disk["Model"] as string;
                    hdd.Manufacturer = disk["Manufacturer"] as string;
                    hdd.SerialNumber = (disk["SerialNumber"] as string)?.Trim();

                    var isUsb = "USB".Equals(disk["InterfaceType"] as string, StringComparison.OrdinalIgnoreCase);
                    ushort? mediaType = null;
                    foreach (var physicalDisk in Query(StorageScope, "SELECT * FROM MSFT_PhysicalDisk WHERE DeviceId = '" + hdd.InternalDriveIndex + "'"))
                    {
                        isUsb |= physicalDisk["BusType"] is ushort busType && busType == BusTypeUsb;
                        mediaType = physicalDisk["MediaType"] as ushort?;
                        var spindleSpeed = physicalDisk["SpindleSpeed"] as uint?;
                        hdd.Rotation = spindleSpeed == 0 ? Hdd.HddState.NoRotation
                            : spindleSpeed == null || spindleSpeed == uint.MaxValue ? Hdd.HddState.ErrorRotation
                            : Hdd.HddState.Rotation;
                    }
                    hdd.Seek = mediaType == MediaTypeSsd ? Hdd.HddState.CantSeek
                        : mediaType == MediaTypeHdd ? Hdd.HddState.CanSeek
                        : Hdd.HddState.ErrorSeek;

                    if (isUsb)
                    {
                        hdd.DeterminedType = Hdd.HddDeterminedType.PROBABLY_USB;
                    }
                    else if (mediaType == MediaTypeSsd || (mediaType != MediaTypeHdd && hdd.Rotation == Hdd.HddState.NoRotation))
                    {
                        hdd.DeterminedType = Hdd.HddDeterminedType.SSD;
                    }
                    else if (mediaType == MediaTypeHdd || hdd.Rotation == Hdd.HddState.Rotation)
                    {
                        hdd.DeterminedType = Hdd.HddDeterminedType.NON_SSD;
                    }
                }
            }
        }

        /// <summary>
        /// Runs a WQL query, in root\cimv2 when no scope is given.
        /// </summary>
        private static IEnumerable<ManagementBaseObject> Query(string scope, string wql)
        {
            using (var searcher = scope == null ? new ManagementObjectSearcher(wql) : new ManagementObjectSearcher(scope, wql))
            {
                foreach (ManagementBaseObject item in searcher.Get())
                {
                    yield return item;
                }
            }
        }
    }
}
