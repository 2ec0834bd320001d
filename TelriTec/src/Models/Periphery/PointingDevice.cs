/*
 * Holds one pointing device with its interface and type stored as translated text rather than
 * numeric codes. The DeviceInterface and PointingType setters parse the code string, pick a key
 * from a static table and pass it to the injected ILanguage.
 */
using System;
using TelriTec.Models.Hardware;
using AbLanguage.Interface;

namespace TelriTec.Models.Periphery;

/// <summary>
/// information about mice and trackpoint devices
/// </summary>
public class PointingDevice
{
    #region [constructors]

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="language">language instance</param>
    public PointingDevice(ILanguage language)
    {
        _language = language;
    }
    #endregion

    #region [PROPERTIES]

    // Array of text to translate to
    private static readonly string[] _interfaceResKeys =
    {
        "TelriTec.PointingDevice.Interface.Other",
        "TelriTec.PointingDevice.Interface.Unknown",
        "TelriTec.PointingDevice.Interface.Serial",
        "TelriTec.PointingDevice.Interface.PS2",
        "TelriTec.PointingDevice.Interface.Infrared",
        "TelriTec.PointingDevice.Interface.HPHIL",
        "TelriTec.PointingDevice.Interface.BusMouse",
        "TelriTec.PointingDevice.Interface.ADB",
        "TelriTec.PointingDevice.Interface.BusMouseDB9",
        "TelriTec.PointingDevice.Interface.BusMouseMicroDIN",
        "TelriTec.PointingDevice.Interface.USB"
    };
    
    /// <summary>
    /// Indexed by type code minus one: code 1 gives Other, 2 Unknown, 3 Mouse, and so on up to 9.
    /// </summary>
    private static readonly string[] _typeResKeys =
    {
        "TelriTec.PointingDevice.Type.Other",
        "TelriTec.PointingDevice.Type.Unknown",
        "TelriTec.PointingDevice.Type.Mouse",
        "TelriTec.PointingDevice.Type.Trackball",
        "TelriTec.PointingDevice.Type.TrackPoint",
        "TelriTec.PointingDevice.Type.GlidePoint",
        "TelriTec.PointingDevice.Type.TouchPad",
        "TelriTec.PointingDevice.Type.TouchScreen",
        "TelriTec.PointingDevice.Type.MouseOpticalSensor"
    };

    private readonly ILanguage _language;
    
    /// <summary>
    /// caption of the mouse as <see cref="string"/>
    /// </summary>
    public string Caption { get; set; }

    /// <summary>
    /// manufacturer of the mouse
    /// </summary>
    public string Manufacturer { get; set; }

    private string _deviceInterface;
    /// <summary>
    /// interfacetype of the device
    /// </summary>
    public string DeviceInterface { 
        get => _deviceInterface;
        set
        {
            string resKey;
            // Codes 160, 161 and 162 take the last three keys, at indexes 8 to 10, and any other
            // code N takes index N-1, e.g. 4 gives the PS2 key. Code 0, codes 12 to 159 and codes
            // above 162 fall outside the table and throw; a null or non-numeric value throws from
            // UInt16.Parse.
            if (UInt16.Parse(value) == 160)
                resKey = _interfaceResKeys[8];
            else if (UInt16.Parse(value) == 161)
                resKey = _interfaceResKeys[9];
            else if (UInt16.Parse(value) == 162)
                resKey = _interfaceResKeys[10];
            else
                resKey = _interfaceResKeys[UInt16.Parse(value) - 1];

            _deviceInterface = _language.GetTranslation(resKey);
        }
    }

    private string _pointingType;
    /// <summary>
    /// pointing type of the device
    /// </summary>
    public string PointingType { 
        get => _pointingType;
        // Code N gives index N-1, e.g. 3 gives the Mouse key; code 0, a code above 9 or a null
        // value throws.
        set => _pointingType = _language.GetTranslation(_typeResKeys[UInt16.Parse(value) - 1]); 
    }

    #endregion
}
