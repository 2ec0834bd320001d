/*
 * Maps between physical disks, their partitions and the logical disks (volumes) on them by running
 * WMI "ASSOCIATORS OF" queries. A logical disk is resolved upward through its partition to the
 * disk drive that holds it, and a disk drive is resolved downward through all its partitions to
 * every logical disk on them. Each step queries by the DeviceID found in the step before, rebinds
 * each result by its path, and reads named properties through InfoHelper.GetWMIObject into model
 * objects, passing the log to each read.
 */
using System.Collections.Generic;
using System.Management;
using TelriTec.Models.Hardware;
using TelriTec.Models.Software;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using TelriTec.Helper;
using System.Linq;

namespace TelriTec
{
    public class DriveManager
    {
        /// <summary>
        /// Only handed to each LogicalDisk built here; the log goes with every property read.
        /// </summary>
        private readonly ILanguage _language;
        private readonly IAbLog _log;

        public DriveManager(ILanguage language, IAbLog log)
        {
            _language = language;
            _log = log;
        }

        /// <summary>
        /// Two queries in a row: the logical disk's DeviceID finds its partition, and that
        /// partition's DeviceID finds the drive, so a wrong or empty ldisk.DeviceId carries through
        /// both steps.
        /// </summary>
        public DiskDrive GetHarddiskByLogicalDisk(LogicalDisk ldisk)
        {
            DiskPartition partition = GetPartitionByLogicalDisk(ldisk);
            return GetDiskDriveByPartition(partition);
        }

        /// <summary>
        /// All partitions are read first, then one query per partition gathers its volumes into a
        /// single flat list.
        /// </summary>
        public List<LogicalDisk> GetLogicalDisksFromDiskDrive(DiskDrive dDrive)
        {
            List<DiskPartition> partitions = GetPartitions(dDrive);
            return GetLogicalDisks(partitions);
        }

        /// <summary>
        /// Returns one DiskPartition per partition WMI links to the drive, in the order the results
        /// come back, or an empty list if there are none.
        /// </summary>
        private List<DiskPartition> GetPartitions(DiskDrive dDrive)
        {
            List<DiskPartition> partitions = new List<DiskPartition>();
            // The query text puts the drive's DeviceID between single quotes as the key of the
            // Win32_DiskDrive instance.
            using var partQuery = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskDrive.DeviceID='" + dDrive.DeviceId + "'} WHERE AssocClass = Win32_DiskDriveToDiskPartition");
            using var partResults = partQuery.Get();
            var parts = partResults.Cast<ManagementObject>();

            foreach (ManagementObject queryObj in parts)
            {
                // ToString of a result gives its WMI object path, so a new object bound to that
                // path points at the same instance, and the properties below are read through it.
                ManagementObject partQueryObj = new ManagementObject();
                partQueryObj.Path = new ManagementPath(queryObj.ToString());

                DiskPartition dPartition = new DiskPartition
                {
                    Name = InfoHelper.GetWMIObject<string>(partQueryObj, "Name", _log),
                    Size = InfoHelper.GetWMIObject<ulong>(partQueryObj, "Size", _log),
                    DeviceId = InfoHelper.GetWMIObject<string>(partQueryObj, "DeviceID", _log),
                    StartingOffset = InfoHelper.GetWMIObject<ulong>(partQueryObj, "StartingOffset", _log),
                };
                partitions.Add(dPartition);
            }
            return partitions;
        }

        /// <summary>
        /// A partition with no volume adds nothing, so the result can be shorter than the partition
        /// list or empty.
        /// </summary>
        private List<LogicalDisk> GetLogicalDisks(List<DiskPartition> partitions)
        {
            List<LogicalDisk> ldisks = new List<LogicalDisk>();
            foreach (DiskPartition part in partitions)
            {

                // Partition DeviceIDs have the form "Disk #0, Partition 1", with a space, a hash
                // and a comma, so the key sits in double quotes.
                using var diskQuery = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskPartition.DeviceID=\"" + part.DeviceId + "\"} WHERE AssocClass = Win32_LogicalDiskToPartition");
                using var diskResults = diskQuery.Get();
                var disks = diskResults.Cast<ManagementObject>();

                foreach (ManagementObject queryObj in disks)
                {
                    ManagementObject diskQueryObj = new ManagementObject();
                    diskQueryObj.Path = new ManagementPath(queryObj.ToString());
                    LogicalDisk ldisk = new LogicalDisk(_language)
                    {
                        Caption = InfoHelper.GetWMIObject<string>(diskQueryObj, "Caption", _log),
                        Size = InfoHelper.GetWMIObject<ulong>(diskQueryObj, "Size", _log),
                        DriveType = InfoHelper.GetWMIObject<uint>(diskQueryObj, "DriveType", _log).ToString(),
                        VolumeName = InfoHelper.GetWMIObject<string>(diskQueryObj, "VolumeName", _log),
                        FreeSpace = InfoHelper.GetWMIObject<ulong>(diskQueryObj, "FreeSpace", _log),
                        FileSystem = InfoHelper.GetWMIObject<string>(diskQueryObj, "FileSystem", _log),
                        DeviceId = InfoHelper.GetWMIObject<string>(diskQueryObj, "DeviceID", _log)
                    };
                    ldisks.Add(ldisk);

                }
            }
            return ldisks;
        }

        /// <summary>
        /// Builds the partition from the last result of the query, so if WMI returns more than one,
        /// the earlier ones are dropped.
        /// </summary>
        private DiskPartition GetPartitionByLogicalDisk(LogicalDisk ldisk)
        {
            var diskQuery = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_LogicalDisk.DeviceID=\"" + ldisk.DeviceId + "\"} WHERE AssocClass = Win32_LogicalDiskToPartition");
            var disks = diskQuery.Get().Cast<ManagementObject>();
            string partitionPath = "";
            // Only the path of the last result survives the loop; with no result, partitionPath
            // stays empty and the reads below go to an object with an empty path.
            foreach (ManagementObject queryObj in disks)
            {
                partitionPath = queryObj.ToString();
            }

            ManagementObject partQueryObj = new ManagementObject();
            partQueryObj.Path = new ManagementPath(partitionPath);
            DiskPartition partition = new DiskPartition
            {
                Name = InfoHelper.GetWMIObject<string>(partQueryObj, "Name", _log),
                Size = InfoHelper.GetWMIObject<ulong>(partQueryObj, "Size", _log),
                DeviceId = InfoHelper.GetWMIObject<string>(partQueryObj, "DeviceID", _log),
                StartingOffset = InfoHelper.GetWMIObject<ulong>(partQueryObj, "StartingOffset", _log),
            };

            return partition;
        }

        /// <summary>
        /// Same last-result-wins pattern as GetPartitionByLogicalDisk, but copies the drive's
        /// geometry (heads, cylinders, tracks, sectors) as well as its identity and size.
        /// </summary>
        private DiskDrive GetDiskDriveByPartition(DiskPartition partition)
        {
            var diskQuery = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskPartition.DeviceID=\"" + partition.DeviceId + "\"} WHERE AssocClass = Win32_DiskDriveToDiskPartition");
            // A volume without a partition (a network or optical drive) has no DeviceID here and
            // so no disk: the query with an empty key would throw, so it is not run.
            var disks = partition.DeviceId != null ? diskQuery.Get().Cast<ManagementObject>() : Enumerable.Empty<ManagementObject>();
            string diskPath = "";
            foreach (ManagementObject queryObj in disks)
            {
                diskPath = queryObj.ToString();
            }

            // When the query was skipped or found nothing, diskPath is still empty here, and every
            // property read goes through InfoHelper with that unbound path.
            ManagementObject diskQueryObj = new ManagementObject();
            diskQueryObj.Path = new ManagementPath(diskPath);

            DiskDrive dDrive = new DiskDrive
            {
                Caption = InfoHelper.GetWMIObject<string>(diskQueryObj, "Caption", _log),
                Manufacturer = InfoHelper.GetWMIObject<string>(diskQueryObj, "Manufacturer", _log),
                InterfaceType = InfoHelper.GetWMIObject<string>(diskQueryObj, "InterfaceType", _log),
                Firmware = InfoHelper.GetWMIObject<string>(diskQueryObj, "FirmwareRevision", _log),
                Description = InfoHelper.GetWMIObject<string>(diskQueryObj, "Description", _log),
                Partitions = InfoHelper.GetWMIObject<uint>(diskQueryObj, "Partitions", _log),
                TotalHeads = InfoHelper.GetWMIObject<uint>(diskQueryObj, "TotalHeads", _log),
                TotalCylinders = InfoHelper.GetWMIObject<ulong>(diskQueryObj, "TotalCylinders", _log),
                TotalSectors = InfoHelper.GetWMIObject<ulong>(diskQueryObj, "TotalSectors", _log),
                TotalTracks = InfoHelper.GetWMIObject<ulong>(diskQueryObj, "TotalTracks", _log),
                BytesPerSector = InfoHelper.GetWMIObject<uint>(diskQueryObj, "BytesPerSector", _log),
                SectorsPerTrack = InfoHelper.GetWMIObject<uint>(diskQueryObj, "SectorsPerTrack", _log),
                TracksPerCylinder = InfoHelper.GetWMIObject<uint>(diskQueryObj, "TracksPerCylinder", _log),
                Size = InfoHelper.GetWMIObject<ulong>(diskQueryObj, "Size", _log),
                DeviceId = InfoHelper.GetWMIObject<string>(diskQueryObj, "DeviceID", _log)
            };

            return dDrive;
        }

    }
}
