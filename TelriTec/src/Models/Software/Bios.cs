using TelriTec.Helper;

namespace TelriTec.Models.Software;

/// <summary>
/// BIOS boot specification information of the system
/// </summary>
public class Bios
{
    private string? _releaseDate;

    /// <summary>
    /// Gets or sets the manufacturer of this <c>Bios</c>
    /// </summary>
    public string? Manufacturer { get; set; }

    /// <summary>
    /// Gets or sets the current language of this <c>Bios</c>
    /// </summary>
    public string? CurrentLanguage { get; set; }

    /// <summary>
    /// Gets or sets the SMBios version as <see cref="string"/>
    /// </summary>
    public string? SMBIOSVersion { get; set; }

    /// <summary>
    /// only the releasedate of the bios
    /// </summary>
    public string? ReleaseDate
    {
        // The conversion happens on every read, not on write, so the raw DMTF string is kept
        // internally.
        get => InfoHelper.ConvertWMIDateTimeFormat(_releaseDate!);
        set => _releaseDate = value;
    }
}
