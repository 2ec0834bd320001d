namespace TelriTec.Models.Hardware;

/// <summary>
/// provides information about the mainboard de
/// </summary>
public class Motherboard
{
    /// <summary>
    /// Every setter stores an empty string for null.
    /// </summary>
    private string? _caption;
    private string? _manufacturer;
    /// <summary>
    /// The serial number is copied exactly as the provider reports it.
    /// </summary>
    private string? _serialnumber;
    private string? _model;
    private string? _version;

    /// <summary>
    /// Property of mainboard caption
    /// </summary>
    public string? Caption
    {
        get => _caption;
        set => _caption = value ?? string.Empty;
    }

    /// <summary>
    /// Property of name of the organization responsible for producing the board.
    /// </summary>
    public string? Manufacturer
    {
        get => _manufacturer;
        set => _manufacturer = value ?? string.Empty;
    }

    /// <summary>
    /// Property of the serial number of the mainboard
    /// </summary>
    public string? Serialnumber
    {
        get => _serialnumber;
        set => _serialnumber = value ?? string.Empty;
    }

    /// <summary>
    /// Property of mainboards common name
    /// </summary>
    public string? Model
    {
        get => _model;
        set => _model = value ?? string.Empty;
    }

    /// <summary>
    /// Property of currently used build version number of the board
    /// </summary>
    public string? Version
    {
        get => _version;
        set => _version = value ?? string.Empty;
    }
}
