using AbLanguage.Interface;

namespace TelriTec.Models.Hardware;

/// <summary>
/// provides information about video devices
/// </summary>
public class GraphicController
{
    // <summary>
    // Constructor needs an instance of language service class to translate certain information
    // </summary>
    // <param name="language">Instance of <c>LanguageService</c></param>
    public GraphicController(ILanguage language)
    {
        // The language instance is used only by the Architecture and Type setters.
        _language = language;
    }

    #region [Constants]

    // Array of text to translate to
    private static readonly string[] _architectureResKeys = {
        "TelriTec.Graphic.Architecture.Other",
        "TelriTec.Graphic.Architecture.Unknown",
        "TelriTec.Graphic.Architecture.CGA",
        "TelriTec.Graphic.Architecture.EGA",
        "TelriTec.Graphic.Architecture.VGA",
        "TelriTec.Graphic.Architecture.SVGA",
        "TelriTec.Graphic.Architecture.MDA",
        "TelriTec.Graphic.Architecture.HGC",
        "TelriTec.Graphic.Architecture.MCGA",
        "TelriTec.Graphic.Architecture.8514A", // Numeric value in English ( 8514A ), starts with number so special
        "TelriTec.Graphic.Architecture.XGA",
        "TelriTec.Graphic.Architecture.LinearFrameBuffer",
        "TelriTec.Graphic.Architecture.PC98"
    };

    private static readonly string[] _typeResKeys =
    {
        "TelriTec.Graphic.Types.Other",
        "TelriTec.Graphic.Types.Unknown",
        "TelriTec.Graphic.Types.VRAM",
        "TelriTec.Graphic.Types.DRAM",
        "TelriTec.Graphic.Types.SRAM",
        "TelriTec.Graphic.Types.WRAM",
        "TelriTec.Graphic.Types.EDORAM",
        "TelriTec.Graphic.Types.BurstSynchronousDRAM",
        "TelriTec.Graphic.Types.PipelinedBurstSRAM",
        "TelriTec.Graphic.Types.CDRAM",
        "TelriTec.Graphic.Types.3DRAM",
        "TelriTec.Graphic.Types.SDRAM",
        "TelriTec.Graphic.Types.SGRAM",
    };

    #endregion

    #region [PROPERTIES]

    private readonly ILanguage _language;
    private string? _caption;
    private string? _driverVersion;
    private string? _architecture;
    private string? _type;
    private string? _installedDisplayDrivers;
    private string? _videoModeDescription;

    /// <summary>
    /// video device caption
    /// </summary>
    public string? Caption
    {
        get => _caption;
        set => _caption = value ?? string.Empty;
    }

    /// <summary>
    /// current bits per pixel
    /// </summary>
    public uint BitsPerPixel { get; set; }

    /// <summary>
    /// video devices graphics memory in byte
    /// </summary>
    public ulong RAM { get; set; }

    /// <summary>
    /// video devices horizontal resolution
    /// </summary>
    public uint CurrentHorizontalResolution { get; set; }
    
    /// <summary>
    /// video devices vertical resolution
    /// </summary>
    public uint CurrentVerticalResolution { get; set; }

    /// <summary>
    /// video devices max colors count
    /// </summary>
    public ulong CurrentNumberOfColors { get; set; }

    /// <summary>
    /// video devices refresh rate
    /// </summary>
    public uint CurrentRefreshRate { get; set; }

    /// <summary>
    /// video device driver version
    /// </summary>
    public string? DriverVersion { 
        get => _driverVersion; 
        set => _driverVersion = value ?? string.Empty; 
    }

    /// <summary>
    /// video device bit architecture
    /// </summary>
	public string? Architecture
    {
        get => _architecture;
        set 
        {
            if (value != null)
            {
                int code = ushort.Parse(value);
                // Code 160 selects index 12, the PC98 key; code 0 selects index 0; any other N
                // uses N-1, so a code above 13 throws.
                string resKey = (code == 160) ? _architectureResKeys[12] : _architectureResKeys[code > 0 ? code - 1 : 0];
                _architecture = _language.GetTranslation( resKey );
            } 
            else
                _architecture = string.Empty;
        }
    }

    /// <summary>
    /// video device type
    /// </summary>
    public string? Type
    {
        get => _type;
        // Code N uses index N-1, so 3 selects VRAM; 0 or a code above 13 throws.
        set => _type = value != null ? _language.GetTranslation( _typeResKeys[ushort.Parse(value) - 1] ) : string.Empty;
    }

    /// <summary>
    /// all installed display driver
    /// </summary>
    public string? InstalledDisplayDrivers
    {
        get => _installedDisplayDrivers;
        set => _installedDisplayDrivers = value ?? string.Empty;
    }

    /// <summary>
    /// gets video mode desription
    /// </summary>
    public string? VideoModeDescription
    {
        get => _videoModeDescription;
        // The setter keeps a null from becoming the stored value, so this field can only hold text
        // or an empty string.
        set => _videoModeDescription = value ?? string.Empty;
    }

    #endregion
}
