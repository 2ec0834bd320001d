using AbLanguage.Interface;

namespace TelriTec.Models.Hardware;

/// <summary>
/// Provides information about a processor unit.
/// </summary>
public class Processor
{
    #region [Constructor]

    /// <summary>
    /// constructor that needs language service to translate some information
    /// </summary>
    /// <param name="language">Instance of <c>AbLanguageService.Service</c></param>
    public Processor(ILanguage language)
    {
        // The language instance is used only by Architecture.
        _language = language;
    }

    #endregion

    #region [Constants]

    // Array of text to translate to
    private static readonly string[] _architectureResKeys = {
        "TelriTec.Processor.Architecture.x86",
        "TelriTec.Processor.Architecture.MIPS",
        "TelriTec.Processor.Architecture.Alpha",
        "TelriTec.Processor.Architecture.PowerPC",
        "TelriTec.Processor.Architecture.Empty",
        "TelriTec.Processor.Architecture.ARM",
        "TelriTec.Processor.Architecture.ia64",
        "TelriTec.Processor.Architecture.Empty",
        "TelriTec.Processor.Architecture.Empty",
        "TelriTec.Processor.Architecture.x64"
    };

    #endregion

    #region [Properties]

    private string? _caption;
    private string? _name;
    private string? _architecture;
    private string? _manufacturer;
    private readonly ILanguage _language;

    /// <summary>
    /// Caption string of the cpu
    /// </summary>
    public string? Caption
    {
        get => _caption;
        set => _caption = value ?? string.Empty;
    }

    /// <summary>
    /// Name of the Processor
    /// </summary>
    public string? Name
    {
        get => _name;
        set => _name = value ?? string.Empty;
    }

    /// <summary>
    /// The Architecture of the Processor
    /// </summary>
    public string? Architecture
    {
        get => _architecture;
        set
        {
            if (value != null)
            {
                var code = ushort.Parse(value);
                // Codes past the table end (10 and up) fall back to index 4, the Empty key,
                // instead of throwing.
                var resKey = code < _architectureResKeys.Length ? _architectureResKeys[code] : _architectureResKeys[4];
                _architecture = _language.GetTranslation(resKey);
            }
            else
                _architecture= string.Empty;
        }
    }

    /// <summary>
    /// current value of manufacturer of cpu
    /// </summary>
    public string? Manufacturer
    {
        get => _manufacturer;
        set => _manufacturer = value ?? string.Empty;
    } 

    /// <summary>
    /// size of l2 cache memory
    /// </summary>
    public uint L2CacheSize { get; set; }

    /// <summary>
    /// size of l3 cache memory
    /// </summary>
    public uint L3CacheSize { get; set; }

    /// <summary>
    /// number of cores of this cpu unit
    /// </summary>
    public uint NumberOfCores { get; set; }

    /// <summary>
    /// number of threads of this cpu unit
    /// </summary>
    public uint NumberOfLogicalProcessors { get; set; }

    /// <summary>
    /// max clockspeed of this cpu unit in MHz
    /// </summary>
    public uint MaxClockSpeed { get; set; }

    #endregion
}
