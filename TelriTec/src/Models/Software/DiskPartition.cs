namespace TelriTec.Models.Software;

/// <summary>
/// information about the harddrive partitions
/// </summary>
public class DiskPartition
{
    /// <summary>
    /// size of the partition
    /// </summary>
    public ulong Size { get; set; }

    /// <summary>
    /// device id of the partition
    /// </summary>
    public string? DeviceId { get; set; }

    /// <summary>
    /// name of the partition as <see cref="string"/>.
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// The Starting Offset property indicates the offset (in bytes) to the beginning
    /// of this partition from the beginning of the containing DiskDrive.
    /// </summary>
    public ulong StartingOffset { get; set; }
}
