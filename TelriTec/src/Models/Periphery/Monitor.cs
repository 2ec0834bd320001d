namespace TelriTec.Models.Periphery;

/// <summary>
/// base information about desktop monitors
/// </summary>
public class Monitor:Periphery
{
    /// <summary>
    /// DPI value of X of the monitor as <see cref="uint"/>
    /// </summary>
    public uint PixelsPerXInch { get; set; }

    /// <summary>
    /// DPI value of Y of the monitor as <see cref="uint"/>
    /// </summary>
    public uint PixelsPerYInch { get; set; }
}
