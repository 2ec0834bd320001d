namespace TelriTec.Models.Hardware;

/// <summary>
/// information about cdrom devices
/// </summary>
public class CDROM
{
    /// <summary>
    /// id of the device 
    /// </summary>
    public string Caption { get; set; }

    /// <summary>
    /// drive name of the device.
    /// </summary>
    /// <remarks>
    /// This value is always with the letter of the current drive
    /// </remarks>
    public string Drive { get; set; }

    /// <summary>
    /// manufacurer name of the device.
    /// </summary>
    public string Manufacturer { get; set; }

    /// <summary>
    /// gets a boolan value that indicates whether a disc is inserted and ready to use
    /// </summary>
    public bool IsMediaLoaded { get; set; }

    /// <summary>
    /// media type
    /// </summary>
    public string MediaType { get; set; }

    /// <summary>
    /// volume name of the inserted disc
    /// </summary>
    public string VolumeName { get; set; }
}
