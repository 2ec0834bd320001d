namespace TelriTec.Models.Hardware;

/// <summary>
/// soundcard informations of the device
/// </summary>
public class SoundCard
{
    /// <summary>
    /// Status is stored as the raw text, with no translation.
    /// </summary>
    private string? _name;
    private string? _manufacturer;
    private string? _status;

    /// <summary>
    /// sound device name
    /// </summary>
    public string? Name
    {
        get => _name;
        set => _name = value ?? string.Empty;
    }

    /// <summary>
    /// manufacturer of the sound device.
    /// </summary>
    public string? Manufacturer
    {
        get => _manufacturer;
        set => _manufacturer = value ?? string.Empty;
    }

    /// <summary>
    /// status of the device
    /// </summary>
    public string? Status
    {
        get => _status;
        // A null status becomes an empty string.
        set => _status = value ?? string.Empty;
    }
}
