using System;

namespace TelriTec.Models.Software;

/// <summary>
/// stores pagefile information and the filecaption property for a virtual memory in bytes
/// </summary>
public class VirtualMemory
{
    #region [Properties]
    private string? _caption;

    /// <summary>
    /// caption of the virtual memory entry as <see cref="string"/>
    /// </summary>
    public string? Caption {
        get => _caption;
        set => _caption = value ?? string.Empty; 
    }

    /// <summary>
    /// the allocated base size
    /// </summary>
    public uint AllocatedBaseSize { get; set; }

    /// <summary>
    /// current used base size
    /// </summary>
    public uint CurrentUsage { get; set; }

    /// <summary>
    /// Boolean value that shows that the virtual memory entry is managed by the system
    /// </summary>
    public bool AutomaticManagedPagefile { get; set; }

    /// <summary>
    /// Peak usage value of the virtual memory. Not always available.
    /// </summary>
    public uint PeakUsage { get; set; }

    /// <summary>
    /// initial size of the virtual memory
    /// </summary>
    public uint InitialSize { get; set; }

    /// <summary>
    /// maximum initial size of the virtual memory
    /// </summary>
    public uint MaximumSize { get; set; }
    #endregion




}
