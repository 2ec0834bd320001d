using System;
using AbLanguage.Interface;

namespace TelriTec.Models.Hardware;

/// <summary>
/// Class that defines memory property properties
/// </summary>
public class Memory
{
    /// <summary>
    /// default construtor needs ¨language instance to translate
    /// </summary>
    /// <param name="language"></param>
    public Memory(ILanguage language)
    {
        // The language instance is used only by MemoryType.
        _language = language;
    }

    /// <summary>
    /// Property for memory caption
    /// </summary>
    private string? _caption;
    public string? Caption
    {
        get => _caption;
        set => _caption = value ?? string.Empty;
    }

    private string? _tag;
    /// <summary>
    /// Property for defining an identification tag
    /// </summary>
    public string? Tag
    {
        get => _tag;
        set => _tag = value ?? string.Empty;
    }

    private string? _manufacturer;
    /// <summary>
    /// property for the manufacturer string
    /// </summary>
    public string? Manufacturer
    {
        get => _manufacturer;
        set => _manufacturer = value ?? string.Empty;
    }

    // resource keys
    private static readonly string[] _typeResKeys =
    {
        "TelriTec.Memory.Types.Unknown",
        "TelriTec.Memory.Types.Other",
        "TelriTec.Memory.Types.DDRAM",
        "TelriTec.Memory.Types.SyncDRAM",
        "TelriTec.Memory.Types.CacheDRAM",
        "TelriTec.Memory.Types.EDO",
        "TelriTec.Memory.Types.EDRAM",
        "TelriTec.Memory.Types.VRAM",
        "TelriTec.Memory.Types.SRAM",
        "TelriTec.Memory.Types.RAM",
        "TelriTec.Memory.Types.ROM",
        "TelriTec.Memory.Types.Flash",
        "TelriTec.Memory.Types.EEPROM",
        "TelriTec.Memory.Types.FEPROM",
        "TelriTec.Memory.Types.EPROM",
        "TelriTec.Memory.Types.CRAM",
        "TelriTec.Memory.Types.3DRAM",
        "TelriTec.Memory.Types.SDRAM",
        "TelriTec.Memory.Types.SGRAM",
        "TelriTec.Memory.Types.RDRAM",
        "TelriTec.Memory.Types.DDR",
        "TelriTec.Memory.Types.DDR2",
        "TelriTec.Memory.Types.DDR2FBDIMM",
        "TelriTec.Memory.Types.Unknown",
        "TelriTec.Memory.Types.DDR3",
        "TelriTec.Memory.Types.FBD2",
        "TelriTec.Memory.Types.DDR4",
        "TelriTec.Memory.Types.DDR5"
    };

    private readonly ILanguage _language;

    private string? GetMemoryTypeTranslationKey(string value)
    {
        // SMBIOS code 34 (DDR5) follows DDR4 (26) in the key table.
        if (value.Equals("34"))
            value = "27";

        // codes without a slot (other SMBIOS types such as LPDDR4 = 30) show as unknown
        var index = UInt16.Parse(value);
        return _typeResKeys[index < _typeResKeys.Length ? index : 0];
    }

    private string? _memoryType;

    /// <summary>
    /// Property for memory type as string
    /// </summary>
    public string? MemoryType
    {
        get => _memoryType;
        // Translation happens on write, so the stored value is the translated text, not the code.
        set => _memoryType = value != null ? _language.GetTranslation(GetMemoryTypeTranslationKey(value)) : string.Empty;
    }

    private string? _deviceLocator;
    /// <summary>
    /// device locator entry of the module
    /// </summary>
    public string? DeviceLocator
    {
        get => _deviceLocator;
        set => _deviceLocator = value ?? string.Empty;
    }

    /// <summary>
    /// Property for memory size in bytes
    /// </summary>
    public ulong Size { get; set; }

    /// <summary>
    /// Property for memory clock speed
    /// </summary>
    public uint ClockSpeed { get; set; }

    /// <summary>
    /// Property for memory speed
    /// </summary>
    public uint Speed { get; set; }
}
