/*
 * Names Windows releases and finds the running one from the registry's CurrentVersion key, read
 * anew on each access. Systems that report a major version number of 10 or more are told apart by
 * build number; the others by their CurrentVersion string.
 */
using System;
using Microsoft.Win32;

namespace AbCommons.Helper
{
    /// <summary>
    /// Windows releases. Several spellings name one release.
    /// </summary>
    public enum WindowsVersion
    {
        /// <summary>
        /// Unknown comes first, so it is 0 and the default value of the enum.
        /// </summary>
        Unknown,
        Windows7,
        Windows8,
        Windows8_1,
        /// <summary>
        /// An alias shares its target's value, so the two names compare equal and a switch can list
        /// only one of them.
        /// </summary>
        Windows81 = Windows8_1,
        Windows10,
        Version_Win10 = Windows10,
        Windows11,
        Version_Win11_Home = Windows11
    }

    public static class WindowsVersionHelper
    {
        private const string CurrentVersionKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        /// <summary>
        /// The running release, read from the registry's CurrentVersion key (Windows 11 from build 22000 on).
        /// </summary>
        public static WindowsVersion Version
        {
            get
            {
                using (var key = Registry.LocalMachine.OpenSubKey(CurrentVersionKey))
                {
                    if (key == null)
                    {
                        return WindowsVersion.Unknown;
                    }

                    // Where this value is missing, or not stored as a number that arrives as int,
                    // the CurrentVersion string below decides instead.
                    if (key.GetValue("CurrentMajorVersionNumber") is int major && major >= 10)
                    {
                        // A missing or non-numeric build leaves build at 0, which counts as
                        // Windows 10; e.g. "22631" gives Windows11, "19045" gives Windows10.
                        int.TryParse(Convert.ToString(key.GetValue("CurrentBuildNumber")), out var build);
                        return build >= 22000 ? WindowsVersion.Windows11 : WindowsVersion.Windows10;
                    }

                    // Convert.ToString of a missing value gives an empty string, which falls to
                    // Unknown.
                    switch (Convert.ToString(key.GetValue("CurrentVersion")))
                    {
                        case "6.1":
                            return WindowsVersion.Windows7;
                        case "6.2":
                            return WindowsVersion.Windows8;
                        case "6.3":
                            return WindowsVersion.Windows8_1;
                        default:
                            return WindowsVersion.Unknown;
                    }
                }
            }
        }
    }
}
