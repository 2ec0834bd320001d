/*
 * Follows WMI associations between physical disk drives, their partitions and the logical disks on
 * them, in both directions. Each method builds an ASSOCIATORS OF query keyed on the given model's
 * DeviceId and runs it through an InfoModel. For every partition that query returns, it runs a
 * second ASSOCIATORS OF query from that partition to the other side. The WMI properties found are
 * copied onto new LogicalDisk or DiskDrive models, and the injected language is handed to each
 * LogicalDisk so its drive type can be shown as translated text.
 */
using System;
using System.Collections.Generic;
using System.Management;
using TelriTec.Helper;
using TelriTec.Models;
using TelriTec.Models.Hardware;
using TelriTec.Models.Software;
using TelriTec.Models.Hardware.SMART;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;
using AbLog.Commons.Properties;

namespace TelriTec.Managers;

/// <summary>
/// Keeps no state between calls: the two services are set once in the constructor and each method
/// creates its own InfoModel, so the methods may be called in any order.
/// </summary>
class DriveManager
{
    #region [Constructor]

    public DriveManager(ILanguage language, IAbLog log)
    {
        _language = language;
        _log = log;
    }

    #endregion

    #region [Constants]
        
    private const string CLASS_NAME = nameof(DriveManager);
    private ILanguage _language;
    private IAbLog _log;

    #endregion

    // escapes a value for use inside a quoted WQL object path
    private static string EscapeWql(string? value)
    {
        // Backslashes are doubled before quotes are escaped, so the backslash placed in front of a
        // quote is not doubled again; \\.\PHYSICALDRIVE0 becomes \\\\.\\PHYSICALDRIVE0 and a'b
        // becomes a\'b. A null id gives an empty key.
        return (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
    }

    /// <summary>
    /// Walks from the drive to its partitions, then from each partition to its logical disks, and
    /// returns one LogicalDisk per association in WMI enumeration order. A drive without
    /// partitions, or with partitions that hold no logical disk, gives an empty list rather than
    /// null.
    /// </summary>
    internal List<LogicalDisk> GetLogicalDisksFromDiskDrive(DiskDrive hdd)
    {
        // Get operating system class
        var info = new InfoModel<LogicalDisk>();
        // The key must be the drive's Win32_DiskDrive DeviceID as WMI reports it, which is the
        // form InfoManager.GetDiskDrives stores unchanged.
        string query = String.Format("ASSOCIATORS OF {{Win32_DiskDrive.DeviceID='{0}'}} WHERE AssocClass = Win32_DiskDriveToDiskPartition", EscapeWql(hdd.DeviceId));

        // Get WMI output from operating system class
        var objects = info.GetObjectWithQuery(query);
        var disks = new List<LogicalDisk>();

        // Collects every drive
        foreach (var part in objects)
        {
            // Each associator of the first query is a partition; its DeviceID, escaped the same
            // way, keys the second query.
            string partitionId = part!.Properties["DeviceID"].Value.ToString()!;
            string querystr = String.Format("ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='{0}'}} WHERE AssocClass = Win32_LogicalDiskToPartition", EscapeWql(partitionId));
            var collection = info.GetObjectWithQuery(querystr);

            foreach(var drive in collection)
            {
                // A new model is made per logical disk; properties WMI omits keep their defaults,
                // and the model is still added.
                var lDisk = new LogicalDisk(_language);

                foreach (var sub in drive.Properties)
                {

                    switch (sub.Name)
                    {
                        case LogicalDataNames.CAPTION:
                            // The Caption setter also sets IsSystemDrive when the caption's first
                            // letter starts %SystemDrive%, e.g. caption C: on a system whose
                            // SystemDrive is C:.
                            lDisk.Caption = sub.Value.ToString()!;
                            break;
                        case LogicalDataNames.VOLUME_NAME:
                            // As in InfoManager, these allow null: a drive with no label or no file
                            // system (unformatted or RAW) reports null, kept as empty text or 0.
                            lDisk.VolumeName = sub.Value?.ToString();
                            break;
                        case LogicalDataNames.DRIVE_TYPE:
                            // The DriveType setter uses the numeric code as an index into its key
                            // table and stores the translated text, e.g. 3 gives the LocalDisk
                            // key.
                            lDisk.DriveType = sub.Value.ToString()!;
                            break;
                        case LogicalDataNames.FILE_SYSTEM:
                            lDisk.FileSystem = sub.Value?.ToString();
                            break;
                        case LogicalDataNames.SIZE:
                            // Parsing the text form accepts whatever integer type WMI boxed, and a
                            // null size becomes 0.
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
        }

        return disks;
    }

    /// <summary>
    /// Walks the other way: from the logical disk to its partitions, then from each partition to
    /// the physical drive holding it, building one DiskDrive per drive found.
    /// </summary>
    internal DiskDrive? GetHarddiskByLogicalDisk(LogicalDisk lDisk)
    {
        // Get operating system class
        var info = new InfoModel<DiskDrive>();
        string query = String.Format("ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{0}'}} WHERE AssocClass = Win32_LogicalDiskToPartition", EscapeWql(lDisk.DeviceId));

        // Get WMI output from operating system class
        var objects = info.GetObjectWithQuery(query);
        // Stays null when no partition or no drive is found, for example for a mapped network
        // drive, which has no partition; callers must handle a null result.
        DiskDrive? hdd = null;

        foreach (var part in objects)
        {
            string partitionId = part!.Properties["DeviceID"].Value.ToString()!;
            string querystr = String.Format("ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='{0}'}} WHERE AssocClass = Win32_DiskDriveToDiskPartition", EscapeWql(partitionId));
            var collection = info.GetObjectWithQuery(querystr);

            // Collects every drive
            foreach (var item in collection)
            {
                hdd = new DiskDrive();
                foreach (var sub in item.Properties)
                {
                    switch (sub.Name)
                    {
                        case DiskDataNames.BYTES_PER_SECTOR:
                            // These are direct unboxing casts: the boxed value must be exactly
                            // uint or ulong and non-null, otherwise InvalidCastException or
                            // NullReferenceException leaves this method, which has no catch.
                            hdd.BytesPerSector = (uint)sub.Value;
                            break;
                        case DiskDataNames.CAPTION:
                            hdd.Caption = (String)sub.Value;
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
                            hdd.Size = (ulong)sub.Value;
                            break;
                        case DiskDataNames.TOTAL_CYLINDERS:
                            hdd.TotalCylinders = (ulong)sub.Value;
                            break;
                        case DiskDataNames.TOTAL_HEADS:
                            hdd.TotalHeads = (uint)sub.Value;
                            break;
                        case DiskDataNames.TOTAL_TRACKS:
                            hdd.TotalTracks = (ulong)sub.Value;
                            break;
                        case DiskDataNames.TOTAL_SECTORS:
                            hdd.TotalSectors = (ulong)sub.Value;
                            break;
                        case DiskDataNames.TRACKS_PER_CYLINDER:
                            hdd.TracksPerCylinder = (uint)sub.Value;
                            break;
                        case DiskDataNames.SECTORS_PER_TRACK:
                            hdd.SectorsPerTrack = (uint)sub.Value;
                            break;
                        case DiskDataNames.DEVICE_ID:
                            var tmp = sub.Value.ToString();
                            // The stored id is the drive number at the end of the device id plus
                            // "_0"; for example \\.\PHYSICALDRIVE12 becomes "12_0".
                            hdd.DeviceId = String.Format("{0}_{1}", tmp!.Substring(tmp.TrimEnd("0123456789".ToCharArray()).Length), 0);
                            break;
                    }
                }
                
            }
        }

        return hdd;
    }
}
