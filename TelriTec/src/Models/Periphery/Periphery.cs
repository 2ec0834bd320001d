namespace TelriTec.Models.Periphery;

/// <summary>
/// base informations peripherie devices
/// </summary>
public abstract class Periphery
{
    /// <summary>
    /// caption of the device as <see cref="string"/>
    /// 
    /// <remarks>
    /// This property is inherited from <c>ManagementObject</c>. 
    /// A short textual description (one-line string) of the object.
    /// </remarks>
    /// </summary>
    public string Caption { get; set; }

    /// <summary>
    /// manufactuer name as <see cref="string"/>
    /// </summary>
    public string Manufacturer { get; set; }
}
