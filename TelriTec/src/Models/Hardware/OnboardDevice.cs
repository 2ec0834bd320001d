using AbLanguage.Interface;
using System;

namespace TelriTec.Models.Hardware;

/// <summary>
/// provides information about an integrated onboard device
/// </summary>
internal class OnboardDevice
{
    /// <summary>
    /// constructor has <c>LanguageService</c> as parameter to translate
    /// </summary>
    /// <param name="language">Instance of <c>LanguageService</c></param>
    public OnboardDevice(ILanguage language)
    {
        // This class is internal, and InfoManager builds no instances of it.
        _language = language;
    }

    #region [Constants]

    // Array of text to translate to
    private static readonly string[] _typeResKeys =
    {
        "TelriTec.Onboard.Types.Other",
        "TelriTec.Onboard.Types.Unknown",
        "TelriTec.Onboard.Types.Video",
        "TelriTec.Onboard.Types.SCSIController",
        "TelriTec.Onboard.Types.Ethernet",
        "TelriTec.Onboard.Types.TokenRing",
        "TelriTec.Onboard.Types.Sound"
    };

    #endregion

    #region [Properties]

    private readonly ILanguage _language;
    private string? _caption;
    private string? _description;
    private string? _type;
    private string? _manufacturer;

    /// <summary>
    /// onboard device caption
    /// </summary>
    public string? Caption
    {
        get => _caption;
        set => _caption = value ?? string.Empty;
    }

    /// <summary>
    /// onboard device description
    /// </summary>
    public string? Description
    {
        get => _description;
        set => _description = value ?? string.Empty;
    }

    /// <summary>
    /// onboard device type
    /// </summary>
    public string? Type
    {
        get => _type;
        set
        {
            // A null value throws here, because ushort.Parse has no null check.
            var code = ushort.Parse(value!);
            // Codes up to 7 use index N-1; larger codes fall back to index 1, the Unknown key. A
            // code of 0 passes the check, gives index -1 and throws.
            var resKey = code <= _typeResKeys.Length ? _typeResKeys[code - 1]: _typeResKeys[1];
            _type = _language.GetTranslation(resKey);
        }
    }

    /// <summary>
    /// onboard device manufacturer
    /// </summary>
    public string? Manufacturer
    {
        get => _manufacturer;
        set => _manufacturer = value ?? string.Empty;
    }
    #endregion
}
