// Stands in for the COM interop assembly NetFwTypeLib (type library of FirewallAPI.dll, Windows Firewall).
// Only the members the code calls, declared as IDispatch interfaces with the type library's GUIDs and
// DISPIDs, so on Windows they bind to the object of ProgID "HNetCfg.FwMgr". Without COM (Mono) the
// activation fails before any of them is reached.
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    /// <summary>
    /// The firewall manager (HNetCfg.FwMgr).
    /// </summary>
    [ComImport]
    [Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwMgr
    {
        /// <summary>
        /// The local firewall policy.
        /// </summary>
        [DispId(1)]
        INetFwPolicy LocalPolicy { get; }
    }

    /// <summary>
    /// A firewall policy.
    /// </summary>
    [ComImport]
    [Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwPolicy
    {
        /// <summary>
        /// The profile in force.
        /// </summary>
        [DispId(1)]
        INetFwProfile CurrentProfile { get; }
    }

    /// <summary>
    /// A firewall profile.
    /// </summary>
    [ComImport]
    [Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetFwProfile
    {
        /// <summary>
        /// Whether the firewall is on for this profile.
        /// </summary>
        [DispId(2)]
        bool FirewallEnabled { get; }
    }
}
