using TelriTec.Models.Hardware.SMART;
using System.Collections.Generic;

namespace TelriTec.Models.Hardware;

/// <summary>
/// information about disk devices
/// </summary>
public class DiskDrive
{
    #region [PUBLIC]
    /// <summary>
    /// Only the string fields backed here turn null into an empty string; DeviceId and PNPDeviceID
    /// can stay null.
    /// </summary>
    private string? _caption;
    private string? _description;
    private string? _firmware;
    private string? _interfaceType;
    private string? _manufacturer;

    /// <summary>
    /// caption of the disk drive
    /// </summary>
    public string? Caption
    {
        get => _caption;
        set => _caption = value ?? string.Empty;
    }

    /// <summary>
    /// Amount of bytes per disk sector
    /// </summary>
    public uint BytesPerSector { get; set; }

    // <summary>
    // Track value per disk cylinder
    // </summary>
    public uint TracksPerCylinder { get; set; }

    // <summary>
    // Sector value per disk track
    // </summary>
    public uint SectorsPerTrack { get; set; }

    // <summary>
    // Size value of the disk drive
    // </summary>
    public ulong Size { get; set; }

    /// <summary>
    /// description of the drive
    /// </summary>
    public string? Description
    {
        get => _description;
        set => _description = value ?? string.Empty;
    }

    /// <summary>
    /// Firmware version of the disk drive
    /// </summary>
    public string? Firmware
    {
        get => _firmware;
        set => _firmware = value ?? string.Empty;
    }

    /// <summary>
    /// gets the interfaces supported by the disk drive
    /// </summary>
    public string? InterfaceType 
    {
        get => _interfaceType;
        set => _interfaceType = value ?? string.Empty;
    }

    /// <summary>
    /// gets the manufacturer name of the disk
    /// </summary>
    public string? Manufacturer
    {
        get => _manufacturer;
        set => _manufacturer = value ?? string.Empty;
    }

    /// <summary>
    /// gets an active partition count value
    /// </summary>
    public uint Partitions { get; set; }

    /// <summary>
    /// gets the total cylinders count of the disk
    /// </summary>
    public ulong TotalCylinders { get; set; }

    /// <summary>
    /// gets the total heads count of the harddisk-media
    /// </summary>
    public uint TotalHeads { get; set; }

    /// <summary>
    /// gets the total sectors count of the harddisk media
    /// </summary>
    public ulong TotalSectors { get; set; }

    /// <summary>
    /// gets the total tracks counts value of the harddisk media
    /// </summary>
    public ulong TotalTracks { get; set; }

    /// <summary>
    /// gets a string defined as version and startsector of the harddrive
    /// </summary>
    public string? DeviceId { get; set; }

    /// <summary>
    /// PnP id of the harddrive
    /// </summary>
    public string? PNPDeviceID { get; set; }

    /// <summary>
    /// List of all collected smart attributes
    /// </summary>
    public List<SmartAttribute>? SmartAttributes { get; set; }

    #endregion
}
