using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using AbLog.Commons.Interfaces;
using DorraVik.Model;
using Microsoft.Win32;

namespace DorraVik
{
    /// <summary>
    /// The installed Win32 services, read from their keys below HKLM\SYSTEM\CurrentControlSet\Services.
    /// </summary>
    public class AbServiceController
    {
        private const int Win32ServiceTypes = 0x30; // SERVICE_WIN32_OWN_PROCESS | SERVICE_WIN32_SHARE_PROCESS

        private readonly IAbLog _log;

        public AbServiceController(IAbLog log)
        {
            _log = log;
        }

        public List<WindowsService> GetAllServices()
        {
            using (RegistryKey services = Registry.LocalMachine.OpenSubKey(WindowsService.ServicesKeyPath))
            {
                return services == null
                    ? new List<WindowsService>()
                    : services.GetSubKeyNames().Select(name => ReadService(services, name)).Where(s => s != null).ToList();
            }
        }

        /// <summary>
        /// The service of that name (compared case-insensitively), or null when it is not installed.
        /// </summary>
        public WindowsService GetService(string name)
        {
            using (RegistryKey services = Registry.LocalMachine.OpenSubKey(WindowsService.ServicesKeyPath))
            {
                string keyName = services?.GetSubKeyNames().FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
                return keyName == null ? null : ReadService(services, keyName);
            }
        }

        /// <summary>
        /// Null for keys that are no Win32 service (drivers, keys without a start type).
        /// </summary>
        private WindowsService ReadService(RegistryKey services, string keyName)
        {
            try
            {
                using (RegistryKey key = services.OpenSubKey(keyName))
                {
                    if (key?.GetValue("Type") is int type && (type & Win32ServiceTypes) != 0 && key.GetValue("Start") is int start)
                    {
                        return new WindowsService(keyName, start, key.GetValue("DelayedAutostart") is int delayed && delayed == 1, _log);
                    }
                }
            }
            catch (SecurityException ex)
            {
                _log?.Error("Service key " + keyName + " could not be read", ex);
            }

            return null;
        }
    }
}
