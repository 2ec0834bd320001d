using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;

namespace AbCommons.Helper
{
    public static class InternetHelper
    {
        /// <summary>
        /// True when a network interface other than loopback and tunnels is up.
        /// </summary>
        public static bool IsOnline
        {
            get
            {
                try
                {
                    return NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                        n.OperationalStatus == OperationalStatus.Up &&
                        n.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                        n.NetworkInterfaceType != NetworkInterfaceType.Tunnel);
                }
                catch (NetworkInformationException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Opens the address in the default browser; an empty address opens nothing.
        /// </summary>
        public static void OpenUrl(string url)
        {
            if (!string.IsNullOrWhiteSpace(url))
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
        }
    }
}
