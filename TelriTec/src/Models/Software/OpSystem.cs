namespace TelriTec.Models.Software;

/// <summary>
/// represents common informtions about the operating system of the client device
/// </summary>
public class OpSystem
{
    #region [PUBLIC]

    private string? _caption;
    private string? _architecture;
    private string? _version;
    private string? _buildNumber;
    private string? _manufacturer;
    private string? _windowsDirectory;
    private string? _systemDirectory;
    private string? _currentUser;
    private string? _timeZone;
    private string? _locale;

    /// <summary>
    /// caption of the operatingsystem
    /// </summary>
    public string? Caption { get => _caption;
        // Every string setter in this class stores an empty string instead of null, so readers
        // never see null after a write.
        set => _caption = value ?? string.Empty; 
    }

    /// <summary>
    /// (short version architecture of the operatingsystem as <see cref="string"/>)
    /// </summary>
    public string? Architecture { get => _architecture;
        set => _architecture = value ?? string.Empty; 
    }

    /// <summary>
    /// version of the operatingsystem as <see cref="string"/>
    /// </summary>
    public string? Version { get => _version;
        set => _version = value ?? string.Empty; 
    }

    /// <summary>
    /// build number of the operatingsystem as <see cref="string"/>
    /// </summary>
    public string? BuildNumber {
        get => _buildNumber;
        set => _buildNumber = value ?? string.Empty; 
    }

    /// <summary>
    /// organisation that published the current build of the operating system as <see cref="string"/>
    /// </summary>
    public string? Manufacturer {
        get => _manufacturer;
        set => _manufacturer = value ?? string.Empty; 
    }

    /// <summary>
    /// gets or sets the free memory of the opratingsystem in byte
    /// </summary>
    public ulong FreeMemory {get; set;}

    /// <summary>
    /// gets or sets the free space in pagingfiles in byte
    /// </summary>
    public ulong FreeSpaceInPagingFiles { get; set; }

    /// <summary>
    /// gets or sets the free virtual memory in byte
    /// </summary>
    public ulong FreeVirtualMemory { get; set; }

    /// <summary>
    /// windows directory
    /// </summary>
    public string? WindowsDirectory
    {
        get => _windowsDirectory;
        set => _windowsDirectory = value ?? string.Empty;
    }

    /// <summary>
    /// system directory as <see cref="string"/> to the windows system enviornment
    /// </summary>
    public string? SystemDirectory { 
        get => _systemDirectory; 
        set => _systemDirectory = value ?? string.Empty; 
    }

    /// <summary>
    /// current user of windows as <see cref="string"/>
    /// </summary>
    public string? CurrentUser {
        get => _currentUser; 
        set => _currentUser = value ?? string.Empty; 
    }

    /// <summary>
    /// time zone of the current device as <see cref="string"/>
    /// </summary>
    public string? TimeZone {
        get => _timeZone; 
        set => _timeZone = value ?? string.Empty; 
    }

    /// <summary>
    /// language and region format profile name of the system as <see cref="string"/>
    /// </summary>
    public string? Locale {
        get => _locale; 
        set => _locale = value ?? string.Empty; 
    }

    /// <summary>
    /// count of bytes of visible memory that are recognized to the operatingsystem
    /// </summary>
    public ulong TotalVisibleMemorySize { get; set; }
    #endregion
}
