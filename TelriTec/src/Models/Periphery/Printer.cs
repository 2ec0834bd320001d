namespace TelriTec.Models.Periphery;

/// <summary>
/// information about installed printers
/// </summary>
public class Printer
{
    /// <summary>
    /// caption of the printer as <see cref="string"/>
    /// </summary>
    public string Caption { get; set; }

    /// <summary>
    /// driver name of the installed printer
    /// </summary>
    public string DriverName { get; set; }

    /// <summary>
    /// signals that the printer is the default printer
    /// </summary>
    public bool IsDefault { get; set; }

    /// <summary>
    /// signals that the printer operates via a network interface
    /// </summary>
    public bool IsNetwork { get; set; }

    /// <summary>
    /// port name of the printer
    /// </summary>
    public string PortName { get; set; }
}
