using TelriTec.Models.Hardware;

namespace TelriTec.Models.Periphery;

/// <summary>
/// information about keyboard devices
/// </summary>
public class Keyboard
{
    /// <summary>
    /// description of the device 
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// unique caption of the device 
    /// </summary>
    public string Caption { get; set; }
}
