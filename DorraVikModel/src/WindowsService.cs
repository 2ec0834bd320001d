using System;
using System.Security;
using System.ServiceProcess;
using AbLog.Commons.Interfaces;
using DorraVik.Model.Enums;
using Microsoft.Win32;

namespace DorraVik.Model
{
    /// <summary>
    /// A Win32 service as its key below HKLM\SYSTEM\CurrentControlSet\Services describes it.
    /// </summary>
    public class WindowsService
    {
        internal const string ServicesKeyPath = @"SYSTEM\CurrentControlSet\Services";

        private const int StartAutomatic = 2;
        private const int StartManual = 3;
        private const int StartDisabled = 4;

        private readonly IAbLog _log;

        internal WindowsService(string name, int start, bool delayedAutostart, IAbLog log)
        {
            _log = log;
            Name = name;
            StartMode = start == StartDisabled ? ServiceStartType.Disabled
                : start == StartManual ? ServiceStartType.Manual
                : delayedAutostart ? ServiceStartType.AutomaticDelayedStart : ServiceStartType.Automatic;
            SelectedStartMode = StartMode;
        }

        /// <summary>
        /// The service name, which is the name of its key.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The start type as read when the service was loaded; <see cref="ChangeStartMode"/> leaves it as it was.
        /// </summary>
        public ServiceStartType StartMode { get; }

        /// <summary>
        /// The start type chosen for the service; at first its <see cref="StartMode"/>.
        /// </summary>
        public ServiceStartType SelectedStartMode { get; set; }

        /// <summary>
        /// Whether the service manager reports the service as running; false where it cannot be asked.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                try
                {
                    using (var controller = new ServiceController(Name))
                    {
                        return controller.Status == ServiceControllerStatus.Running;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes the start type into the service's key (<c>Start</c>, <c>DelayedAutostart</c>).
        /// The status code is 0 when done, 2 when access was denied and 8 on any other failure
        /// (the codes of Win32_Service.ChangeStartMode).
        /// </summary>
        public ServiceOperationResult ChangeStartMode(ServiceStartType startMode)
        {
            var result = new ServiceOperationResult { Topic = Name, Operation = nameof(ChangeStartMode), Description = startMode.ToString() };
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServicesKeyPath + "\\" + Name, true)
                    ?? throw new InvalidOperationException("The service " + Name + " is not installed."))
                {
                    key.SetValue("Start", startMode == ServiceStartType.Disabled ? StartDisabled
                        : startMode == ServiceStartType.Manual ? StartManual : StartAutomatic, RegistryValueKind.DWord);
                    key.SetValue("DelayedAutostart", startMode == ServiceStartType.AutomaticDelayedStart ? 1 : 0, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                _log?.Error("Start mode of " + Name + " could not be changed to " + startMode, ex);
                result.StatusCode = ex is UnauthorizedAccessException || ex is SecurityException ? 2u : 8u;
            }

            return result;
        }
    }
}
