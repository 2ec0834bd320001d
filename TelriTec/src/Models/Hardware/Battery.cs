using System;
using AbLanguage.Interface;

namespace TelriTec.Models.Hardware;

/// <summary>
/// information about the battery
/// </summary>
public class Battery
{
    #region [Properties]

    private readonly ILanguage _language;
    private string? _name;
    private string? _description;
    private string? _chemistry;
    private string? _status;
    private uint _capacity;
    private ulong _voltage;
    private string? _deviceId;

    /// <summary>
    /// Name og this <c>Battery</c>
    /// </summary>
    public string? Name
    {
        get => _name;
        set => _name = value ?? string.Empty;
    }

    /// <summary>
    /// Description of this <c>Battery</c>
    /// </summary>
    public string? Description
    {
        get => _description;
        set => _description = value ?? string.Empty;
    }

    /// <summary>
    /// Chemistry of this <c>Battery</c>
    /// </summary>
    public string? Chemistry
    {
        get => _chemistry;
        set => _chemistry = value ?? string.Empty;
    }

    /// <summary>
    /// Status of this <c>Battery</c>
    /// </summary>
    public string? Status
    {
        get => _status;
        // Code N uses index N-1, so 2 selects ConnectedToAC; 0 or a code above 11 throws.
        set => _status = value is not null ? _language.GetTranslation(_statusResKeys[Int16.Parse(value) - 1]) : string.Empty;
    }

    /// <summary>
    /// Capacity of this <c>Battery</c>
    /// </summary>
    public uint Capacity
    {
        get => _capacity;
        // The value is divided by 1000 on write, so reading it back returns a different number;
        // for example 45000 gives 45.
        set => _capacity = value / 1000;
    }

    /// <summary>
    /// Voltage of this <c>Battery</c>
    /// </summary>
    public ulong Voltage
    {
        get => _voltage;
        // Same rule: 11400 is stored as 11, and the remainder is lost by integer division.
        set => _voltage = value / 1000;
    }

    /// <summary>
    /// Device id of this <c>Battery</c>
    /// </summary>
    public string? DeviceId
    {
        get => _deviceId;
        set => _deviceId = value ?? string.Empty;
    }


    #endregion

    #region [Constructors]

    /// <summary>
    /// default overwrite constructor
    /// </summary>
    /// <param name="language">language reference for type values</param>
    public Battery(ILanguage language)
    {
        _language = language;
    }
   #endregion

    #region [Constants]

    // Array of text to translate to
    private static readonly string[] _statusResKeys =  {
        "TelriTec.Status.Battery.IsCharging",
        "TelriTec.Status.Battery.ConnectedToAC",
        "TelriTec.Status.Battery.FullyCharged",
        "TelriTec.Status.Battery.Low",
        "TelriTec.Status.Battery.Critical",
        "TelriTec.Status.Battery.Charging",
        "TelriTec.Status.Battery.ChargingHigh",
        "TelriTec.Status.Battery.ChargingLow",
        "TelriTec.Status.Battery.ChargingCritical",
        "TelriTec.Status.Battery.Undefined",
        "TelriTec.Status.Battery.PartiallyCharged"
    };
    #endregion
}
