namespace TelriTec.Models.Software;

/// <summary>
/// computer system specific (brand) information about the system.
/// </summary>
public class ComputerSystem
{
    /// <summary>
    /// mainufacturer name of the system
    /// </summary>
    public string? Manufacturer { get; set; }

    /// <summary>
    /// Model name of the system
    /// </summary>
    public string? Model { get; set; }

    /// <summary>
    /// system type. 
    /// </summary>
    /// <remarks>
    /// Normaly x86- Based PC or x64-Based PC
    /// </remarks>
    public string? SystemType { get; set; }

    /// <summary>
    /// Left null until set; it is filled only when the provider reports a user.
    /// </summary>
    public string? Username {get; set;}

    /// <summary>
    /// system name as <see cref="string"/>
    /// </summary>
    public string? Name { get; set;}
}
