using TelriTec.Helper;

namespace TelriTec.Models.Software;

/// <summary>
/// information about the video and audio codecs
/// </summary>
public class Codec
{
    private string? _installDate;
    private string? _lastUpdate;

    /// <summary>
    /// caption of the codec
    /// </summary>
    public string? Caption { get; set; }

    /// <summary>
    /// description of the codec
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// path to the codec file
    /// </summary>
    public string? FilePath { get; set; }

    /// <summary>
    /// file name of the codec file
    /// </summary>
    public string? FileName { get; set; }

    /// <summary>
    /// extension of the codec file
    /// </summary>
    public string? FileExtension { get; set; }

    /// <summary>
    /// manufactuer of the codec
    /// </summary>
    public string? Manufacturer { get; set; }

    /// <summary>
    /// version of the codec
    /// </summary>
    public string? Version { get; set; }

    /// <summary>
    /// install date of the codec
    /// </summary>
    public string? InstallDate
    {
        get => _installDate;
        // Conversion happens on write, so the getter returns the already formatted text.
        set => _installDate = InfoHelper.ConvertWMIDateTimeFormat(value!);
    }

    /// <summary>
    /// date retrieved as string format of last update.
    /// </summary>
    /// <remarks>
    /// This setter parses the DMTF timestamp to a standardized date string value.
    /// </remarks>
    public string? LastUpdate
    {
        get => _lastUpdate;
        set => _lastUpdate = InfoHelper.ConvertWMIDateTimeFormat(value!);
    }

    /// <summary>
    /// size of the codec as ulong
    /// </summary>
    public ulong Size { get; set; }

    /// <summary>
    /// the group the version of the command may belongs to
    /// </summary>
    public string? CodecGroup { get; set; }
}
