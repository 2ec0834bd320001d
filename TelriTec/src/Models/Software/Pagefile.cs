namespace TelriTec.Models.Software;

/// <summary>
/// stores Pagefile information
/// </summary>
public class Pagefile
{
    private string? _caption;

    /// <summary>
    /// Collection to be used to store Pagefile information
    /// </summary>
    public string? Caption
    {
        get => _caption;
        // A null caption is stored as an empty string.
        set => _caption = value ?? string.Empty;
    }

    /// <summary>
    /// AllocatedBaseSize of this <c>Pagefile</c>
    /// </summary>
    public uint AllocatedBaseSize { get; set; }

    /// <summary>
    /// Current usage of this <c>Pagefile</c>
    /// </summary>
    public uint CurrentUsage { get; set; }
}
