using AbLanguage.Interface;
using System;

namespace TelriTec.Models.Software;

/// <summary>
/// Summary description for LogicalDisk.
/// </summary>
public class LogicalDisk
{
    #region [Constructor]

    /// <summary>
    /// default constructor needs languages service instance
    /// </summary>
    /// <param name="language">language for translation of drive types</param>
    public LogicalDisk(ILanguage language)
    {
        // This instance is used only in the DriveType setter.
        _language = language;
    }


    #endregion

    #region [Properties]

    // Array of text to translate to
    private static readonly string[] _typeResKeys =
    {
        "TelriTec.Drive.Type.Unknown",
        "TelriTec.Drive.Type.NoRootDir",
        "TelriTec.Drive.Type.RemovableDisk",
        "TelriTec.Drive.Type.LocalDisk",
        "TelriTec.Drive.Type.NetDrive",
        "TelriTec.Drive.Type.CompactDisc",
        "TelriTec.Drive.Type.RAMDisk"
    };

    private readonly ILanguage _language;
    private string? _caption;
    private string? _volumeName;
    private string? _driveType;
    private string? _fileSystem;

    /// <summary>
    /// Name of this disk
    /// </summary>
    public string? Caption { get => _caption;
        set
        {
            if (value is not null)
            {
                // The system drive is found by comparing first letters; for example, %SystemDrive%
                // "C:" and caption "C:" give true.
                string sysEnv = Environment.ExpandEnvironmentVariables("%SystemDrive%");
                // An empty caption would make Substring throw here.
                string drive = value!.Substring(0, 1);
                if (sysEnv.StartsWith(drive))
                    IsSystemDrive = true;

                _caption = value;
            }
            else
                _caption = string.Empty;
        } 
    }

    /// <summary>
    /// Defines the name of the labeled logical disk
    /// </summary>
    public string? VolumeName {
        get => _volumeName;
        set => _volumeName = value ?? string.Empty;
    }

    /// <summary>
    /// Defines the disk type.
    /// </summary>
    public string? DriveType { 
        get => _driveType; 
        // uint.Parse turns "3" into index 3; a code above 6 throws IndexOutOfRangeException.
        set => _driveType = value != null ? _language.GetTranslation(_typeResKeys[uint.Parse(value)]) : string.Empty; 
    }

    /// <summary>
    /// Defines the filesystem format of the logical disk
    /// </summary>
    public string? FileSystem { 
        get => _fileSystem;
        set => _fileSystem = value ?? string.Empty;
    }

    /// <summary>
    /// Size of the logical disk
    /// </summary>
    public ulong Size { get; set; }

    /// <summary>
    /// Defines free space in bytes on the logical disk
    /// </summary>
    public ulong FreeSpace { get; set; }

    /// <summary>
    /// Boolean value that shows the logical disk contains the system environment.
    /// </summary>
    public bool IsSystemDrive { get; set; }

    /// <summary>
    /// devive id of the logical disk
    /// </summary>
    public string? DeviceId { get; set; }



    #endregion

   
}
