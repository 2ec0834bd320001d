/*
 * Probes the local Windows machine for a fixed set of yes/no traits and returns each as a
 * DiscoveryEntry holding a name, a nullable value, a static flag and the sources consulted. Many
 * probes only ask the service controller whether a named service is running; the others read
 * registry policy keys, printer ports, autostart entries, network adapter statistics, the system
 * drive's detected type or the firewall COM object. A null value means the trait could not be
 * determined. A method that returns null instead of an entry marks a trait that does not apply to
 * the running Windows version. The methods share no state besides the injected language and log
 * objects, so they can be called in any order.
 */
using TelriTec;
using TelriTec.Models.Periphery;

using AbLanguage.Interface;

using AbLog.Commons.Interfaces;

using DorraVik;

using AbStartup;
using AbStartup.Interfaces;

using Microsoft.Win32;

using SystemCrawler.HddCheck;
using SystemCrawler.Model;

using System;
using System.IO;
using System.Net.NetworkInformation;

using AbCommons.Helper;

namespace SystemCrawler
{
    class CrawlerService
    {
        private readonly ILanguage _language;
        private readonly IAbLog _log;
        public CrawlerService(ILanguage language, IAbLog log)
        {
            _language = language;
            _log = log;
        }

        /// <summary>
        /// Looks up the detected type of the drive whose root matches the root of the system
        /// directory, e.g. "C:\" when the system directory is C:\Windows\System32. Only SSD and
        /// NON_SSD set the value; PROBABLY_USB, UNSURE or no matching drive leave it null, and if
        /// several drives matched, the last one would win.
        /// </summary>
        public DiscoveryEntry IsSSD()
        {
            var entry = new DiscoveryEntry { Name = "isSSD", IsStatic = true };
            var drives = new HddType(_log).GetDrives();
            var systemRoot = Path.GetPathRoot(Environment.SystemDirectory);
            foreach (var item in drives)
            {
                // string.Equals is ordinal and case-sensitive, so the drive name must have exactly
                // the same form as the result of Path.GetPathRoot.
                if (item.DI.Name.Equals(systemRoot))
                {
                    switch (item.DeterminedType)
                    {
                        case Hdd.HddDeterminedType.NON_SSD:
                            entry.Value = false;
                            break;
                        case Hdd.HddDeterminedType.SSD:
                            entry.Value = true;
                            break;
                    }
                }
            }
            entry.Indication = new[] { Indication.Other };
            return entry;
        }

        /// <summary>
        /// Gives a three-way result: null when no printers are listed, false when printers exist
        /// but none qualifies, and true once any port qualifies. A port qualifies if it starts with
        /// LPT, USB or COM, or if it starts with none of PORTPROMPT:, nul: and SHRFAX:. Example: a
        /// single printer on "nul:" yields false, while one on "USB001" or "FILE:" yields true.
        /// </summary>
        public DiscoveryEntry HasPrinter()
        {
            var entry = new DiscoveryEntry { Name = "hasPrinters", IsStatic = true };

            var printerList = new AbInfoController(_language, _log).GetPrinter();

            entry.Value = null;
            if (printerList.Count > 0)
            {
                entry.Value = false;
            }
            foreach (Printer printer in printerList)
            {
                if (printer.PortName.StartsWith("LPT") || printer.PortName.StartsWith("USB") || printer.PortName.StartsWith("COM"))
                {
                    entry.Value = true;
                } else if (!printer.PortName.StartsWith("PORTPROMPT:") && !printer.PortName.StartsWith("nul:") && !printer.PortName.StartsWith("SHRFAX:"))
                {
                    entry.Value = true;
                }
            }
            entry.Indication = new[] { Indication.WMI };
            return entry;
        }

        /// <summary>
        /// A running stisvc service gives true, a non-running one false, and null comes back when
        /// the service lookup finds nothing. As in the other service-only probes, Indication is a
        /// one-element array that holds the enum's default value rather than a named source.
        /// </summary>
        public DiscoveryEntry HasScannerOrDigiCam()
        {
            return new DiscoveryEntry
            {
                Name = "hasScanner_Digicam",
                IsStatic = true,
                Value = this.CheckServiceState("stisvc"),
                Indication = new Indication[1]
            };
        }

        /// <summary>
        /// Placeholder probe whose value is always null and marked static, so only a user-defined
        /// entry with the same name can give it a real value once the controller merges user
        /// definitions.
        /// </summary>
        public DiscoveryEntry HasMultipleUsers()
        {
            return new DiscoveryEntry()
            {
                Name = "hasMoreUserAccounts",
                IsStatic = true,
                Value = null,
                Indication = new[] { Indication.Other }
            };
        }

        public DiscoveryEntry IsMediaShared()
        {
            return new DiscoveryEntry
            {
                Name = "isMediaShared",
                Value = this.CheckServiceState("WMPNetworkSvc"),
                IsStatic = false,
                Indication = new Indication[1]
            };
        }

        /// <summary>
        /// Combines two signals: an autostart item whose name exactly equals the helper name, and
        /// the running state of the named service. It is true if either is positive, false if at
        /// least one could be checked and neither is positive, and null only when the autostart
        /// list is empty and the service is unknown. Example: two unrelated autostart items and no
        /// such service yield false.
        /// </summary>
        public DiscoveryEntry HasItunes()
        {
            var entry = new DiscoveryEntry
            {
                Name = "hasITunes",
            };

            bool? hasItunesHelper = null;
            bool? iPodServiceState = CheckServiceState("iPod Service");
            var autostart = new AbStartupController().GetAutostartEntries(false);
            foreach (IAutostartEntry item in autostart.Items)
            {
                // The first item turns the flag from null into true or false, and once true it
                // stays true. The flag stays null only when Items is empty, which is what
                // separates "not found" from "could not look".
                hasItunesHelper = hasItunesHelper == true || item.Name.Equals("ITunes Helper");
            }
            if (hasItunesHelper == true || iPodServiceState == true)
            {
                entry.Value = true;
            }
            else if(hasItunesHelper != null || iPodServiceState != null)
            {
                entry.Value = false;
            }
            else
            {
                entry.Value = null;
            }
            entry.Indication = new[] { Indication.Service, Indication.Autostart };
            entry.IsStatic = false;
            return entry;
        }

        public DiscoveryEntry HasTabletPens()
        {
            return new DiscoveryEntry
            {
                Name = "hasTabletpen",
                IsStatic = true,
                Value = this.CheckServiceState("TabletInputService"),
                Indication = new Indication[1]
            };
        }

        public DiscoveryEntry ReportErrorsToMicrosoft()
        {
            return new DiscoveryEntry
            {
                Name = "isErrorReportingEnabled",
                IsStatic = false,
                Indication = new Indication[1],
                Value = this.CheckServiceState("WerSvc")
            };
        }

        /// <summary>
        /// Applies only on Windows 7; any other version returns null, and the controller drops
        /// that. On Windows 7 a missing policy key gives null. With the key present, the value is
        /// true unless TurnOffSidebar holds an integer above 0: a value of 1 gives false, and an
        /// absent value gives true.
        /// </summary>
        public DiscoveryEntry HasVistaSidebar()
        {
            if (WindowsVersionHelper.Version == WindowsVersion.Windows7)
            {
                var entry =  new DiscoveryEntry
                {
                    Name = "hasVistaSidebar",
                    IsStatic = false
                };
                RegistryKey rk;
                if ((rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\Windows\Sidebar")) != null)
                {
                    entry.Value = rk.GetValue("TurnOffSidebar") == null || (int)rk.GetValue("TurnOffSidebar") <= 0;
                }
                else
                {
                    entry.Value = null;
                }
                entry.Indication = new[] { Indication.Registry };
                return entry;
            }
            return null;
        }

        /// <summary>
        /// Reads EnableFirewall from the service's standard-profile key. It falls back to the
        /// group-policy key only when the first key is absent, not when that key merely lacks the
        /// value. When neither key nor the value is there, GetFirewallBackupSolution decides from
        /// the services and the firewall COM object.
        /// </summary>
        public DiscoveryEntry IsWinFirewallActive()
        {
            var entry = new DiscoveryEntry
            {
                Name = "isWinFirewallEnabled",
                IsStatic = false,
                Indication = new[] { Indication.Registry, Indication.Service, Indication.Other }
            };

            var sharedAccessKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\StandardProfile");

            var policyKey = Registry.LocalMachine.OpenSubKey(@"Software\Policies\Microsoft\WindowsFirewall\StandardProfile");

            RegistryKey rk = null;
            if (sharedAccessKey != null)
            {
                rk = sharedAccessKey;
            }
            else if (policyKey != null)
            {
                rk = policyKey;
            }
            if (rk != null)
            {
                var enableFirewall = rk.GetValue("EnableFirewall");
                if (enableFirewall != null)
                {
                    // ToString lets a DWORD 1 and a string "1" compare alike; any other content
                    // gives false.
                    entry.Value = enableFirewall.ToString().Equals("1");
                }
                else
                {
                    // The backup method mutates and returns the same entry, so Name and Indication
                    // set above are kept.
                    entry = GetFirewallBackupSolution(entry);
                }
            }
            else
            {
                entry = GetFirewallBackupSolution(entry);
            }
            return entry;
        }

        /// <summary>
        /// Each source overwrites the one before it, so the COM result decides when it can be read.
        /// If the COM call fails, the service result is kept.
        /// </summary>
        public DiscoveryEntry GetFirewallBackupSolution(DiscoveryEntry entry)
        {
            // Example: if MpsSvc is running (true) and WinDefend is not running (false), the value
            // ends as false unless the COM read below succeeds.
            bool? firewallServiceState = this.CheckServiceState("MpsSvc");
            if (firewallServiceState !=null)
            {
                entry.Value = firewallServiceState;
            }

            bool? securityCenter = this.CheckServiceState("WinDefend");
            if (securityCenter != null)
            {
                entry.Value = securityCenter;
            }

            //Vista-> Windows7
            try 
            { 
                // The constructor activates the HNetCfg.FwMgr COM class and reads FirewallEnabled
                // for the current profile. Any failure while creating or reading it lands in the
                // empty catch below.
                var manager = new FireWallManager();
                entry.Value = manager.IsWinFWEnabled;
            } 
            catch 
            {
                // No firewall COM object (e.g. no COM at all): the service result stays.
            }
            return entry;
        }

        /// <summary>
        /// Returns null on Windows 11 so the controller drops the entry. Otherwise the value stays
        /// null unless the AU policy key has NoAutoUpdate: "1" gives false, and "0" gives true only
        /// while wuauserv reports running. A "0" with the service not running or unknown, any other
        /// value, or no policy key all leave the value null.
        /// </summary>
        public DiscoveryEntry IsWinUpdatesEnabled()
        {
            var entry = new DiscoveryEntry
            {
                Name = "isWinUpdateEnabled",
                IsStatic = false,
                Indication = new[] { Indication.Registry }
            };

            if (WindowsVersionHelper.Version == WindowsVersion.Windows11) {
                // Don't know how to totally disable in 11. And since it is updating itself without going through win update, we assume here that manually disabling win update is obsolete and therefore returns null here?
                return null;
            }
            RegistryKey rk = null;
            // If opening the key throws, the error is logged and rk stays null, so the entry keeps
            // a null value.
            try
            {
                rk = Registry.LocalMachine.OpenSubKey(@"Software\Policies\Microsoft\Windows\WindowsUpdate\AU");
            } catch (Exception e)
            {
                _log?.Error(e);
            }

            if (rk != null)
            {
                var noAutoUpdate = rk.GetValue("NoAutoUpdate");
                if (noAutoUpdate != null)
                {
                    if (noAutoUpdate.ToString().Equals("0"))
                    {
                        if (this.CheckServiceState("wuauserv") == true)
                        {
                            entry.Value = true;
                        }
                    }
                    else if (noAutoUpdate.ToString().Equals("1"))
                    {
                        entry.Value = false;
                    }
                }
            }

            return entry;
        }

        /// <summary>
        /// Reads the W32Time parameters. Type "NoSync" gives false. Type "NTP" gives true only when
        /// the machine is online and NtpServer is longer than five characters, and null otherwise.
        /// Any other Type, or a missing Type value, leaves the value null. Example: an NtpServer of
        /// exactly five characters yields null even when the machine is online.
        /// </summary>
        public DiscoveryEntry SyncSystemTimeViaInternet()
        {
            var entry = new DiscoveryEntry
            {
                Name = "isTimeSyncEnabled",
                IsStatic = false,
                Indication = new[] { Indication.Registry }
            };

            var rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\W32Time\Parameters");

            if (rk != null)
            {
                var vtype = rk.GetValue("Type");
                // vtype is an object, so Equals matches only when the registry value is a string
                // with exactly this text.
                if (vtype != null && vtype.Equals("NTP"))
                {
                    var vserver = rk.GetValue("NtpServer");
                    if (InternetHelper.IsOnline && vserver != null && vserver.ToString().Length > 5)
                    {
                        entry.Value = true;
                    }
                    else
                    {
                        entry.Value = null;
                    }
                }
                else if (vtype != null && vtype.Equals("NoSync"))
                {
                    entry.Value = false;
                }
            }
            else
            {
                entry.Value = null;
            }
            return entry;
        }

        /// <summary>
        /// Null when offline. When online, it starts at false and turns true if any Wi-Fi adapter
        /// that is up has both sent and received bytes. An up adapter with traffic in one direction
        /// only, e.g. 0 sent and 1200 received, does not count.
        /// </summary>
        public DiscoveryEntry IsWifiActive()
        {
            var entry = new DiscoveryEntry
            {
                Name = "isWifiEnabled",
                IsStatic = false,
                Indication = new[] { Indication.Other }
            };
            //WLAN
            if (InternetHelper.IsOnline)
            {
                entry.Value = false;
                foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // check only for WLAN That are online
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 && adapter.OperationalStatus == OperationalStatus.Up)
                    {
                        IPInterfaceStatistics stats = adapter.GetIPStatistics();
                        // Both == 0 means no connection configured. Ok, it is a bit tight, but I am a bit shocked that usually something like this is sent somewhere...
                        if (stats.BytesSent > 0 && stats.BytesReceived > 0)
                        {
                            entry.Value = true;
                        }
                    }
                }
            }
            return entry;
        }

        public DiscoveryEntry UseWinSearchAndServiceIndex()
        {
            return new DiscoveryEntry
            {
                Name = "isSearchIndexingEnabled",
                IsStatic = false,
                Indication = new Indication[1],
                Value = this.CheckServiceState("WSearch")
            };
        }

        /// <summary>
        /// This probe and the three that follow are placeholders with a null value, which only
        /// user-defined entries of the same name can replace.
        /// </summary>
        public DiscoveryEntry HasDesignPerformanceHigh()
        {
            return new DiscoveryEntry
            {
                Name = "hasDesignPerformanceHigh",
                IsStatic = false,
                Indication = new[] { Indication.Other },
                Value = null
            };
        }

        public DiscoveryEntry HasDesignPerformanceMidHigh()
        {
            return new DiscoveryEntry
            {
                Name = "hasDesignPerformanceMidHigh",
                IsStatic = false,
                Indication = new[] { Indication.Other },
                Value = null
            };
        }

        public DiscoveryEntry HasDesignPerformanceMidLow()
        {
            return new DiscoveryEntry
            {
                Name = "hasDesignPerformanceMidLow",
                IsStatic = false,
                Indication = new[] { Indication.Other },
                Value = null
            };
        }

        public DiscoveryEntry HasDesignPerformanceLow()
        {
            return new DiscoveryEntry
            {
                Name = "hasDesignPerformanceLow",
                IsStatic = false,
                Indication = new[] { Indication.Other },
                Value = null
            };
        }

        public DiscoveryEntry IsBackupActive()
        {
            return new DiscoveryEntry
            {
                Name = "isBackupEnabled",
                IsStatic = false,
                Indication = new Indication[1],
                Value = this.CheckServiceState("SDRSVC")
            };
        }

        /// <summary>
        /// Applies to Windows 8 and 8.1 only; other versions return null. The value is true only
        /// when the NoLockScreen policy equals 1. An absent value reads as 0 and gives false, and a
        /// missing key gives null.
        /// </summary>
        public DiscoveryEntry IsLockScreenActive()
        {
            if (WindowsVersionHelper.Version == WindowsVersion.Windows8 || WindowsVersionHelper.Version == WindowsVersion.Windows81)
            {
                var entry = new DiscoveryEntry
                {
                    Name = "isWin8LockScreenEnabled",
                    IsStatic = false,
                    Indication = new[] { Indication.Registry }
                };

                var rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Policies\Microsoft\Windows\Personalization");
                if (rk != null)
                {
                    var val = rk.GetValue("NoLockScreen") != null ? ((int)rk.GetValue("NoLockScreen")) : 0;

                    entry.Value = val == 1;
                }
                else
                {
                    entry.Value = null;
                }
                return entry;
            }
            return null;
        }

        public DiscoveryEntry HasVMWare()
        {
            return new DiscoveryEntry
            {
                Name = "hasVMware",
                IsStatic = false,
                Indication = new Indication[1],
                Value = this.CheckServiceState("VMAuthdService")
            };
        }

        public DiscoveryEntry UseFirefoxOrThunderbird()
        {
            return new DiscoveryEntry
            {
                Name = "usesMozilla",
                IsStatic = false,
                Indication = new Indication[1],
                Value = this.CheckServiceState("MozillaMaintenance")
            };
        }

        /// <summary>
        /// Shared by the service probes. It returns null when GetService returns null, and
        /// otherwise returns that service's IsRunning flag. A new controller is created for each
        /// lookup.
        /// </summary>
        private bool? CheckServiceState(string serviceName)
        {
            return new AbServiceController(_log).GetService(serviceName)?.IsRunning;
        }
    }
}
