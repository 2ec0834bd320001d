/*
 * Lists the machine's drives for the UI, lets the user flag some as hidden, and writes the flagged
 * set to the current user's Explorer NoDrives policy value as a bitmask. The constructor and
 * ReloadDrivesCommand rebuild DiskDrives from DriveInfo.GetDrives with every drive unhidden. They
 * then reapply the hidden flags saved in a JSON file under the application's local app data
 * folder, so that order matters. SetDriveHiddenStateCommand writes the registry value and rewrites
 * the JSON file together. RestartExplorerCommand separately kills and relaunches Explorer.
 */
using AbCommons.Commands;
using AbCommons.Helper;
using AbCommons.ViewModels;
using AbLog.Commons.Interfaces;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace PCFresh.ViewModel.ViewModels.Controls
{
    public class HideDriveSelectorViewModel : BaseViewModel
    {
        public IEnumerable<DiskDriveInfo> DiskDrives { get; }

        /// <summary>
        /// Maps each root path to one bit, using the letter's position from A as the bit index: A
        /// is 0x1, C is the third letter so 0x4, and Z is 0x02000000. ORing bits combines drives.
        /// </summary>
        private readonly Dictionary<string, uint> _hideCodes = new Dictionary<string, uint>()
        {
            {"A:\\", 0x00000001 },
            {"B:\\", 0x00000002 },
            {"C:\\", 0x00000004 },
            {"D:\\", 0x00000008 },
            {"E:\\", 0x00000010 },
            {"F:\\", 0x00000020 },
            {"G:\\", 0x00000040 },
            {"H:\\", 0x00000080 },
            {"I:\\", 0x00000100 },
            {"J:\\", 0x00000200 },
            {"K:\\", 0x00000400 },
            {"L:\\", 0x00000800 },
            {"M:\\", 0x00001000 },
            {"N:\\", 0x00002000 },
            {"O:\\", 0x00004000 },
            {"P:\\", 0x00008000 },
            {"Q:\\", 0x00010000 },
            {"R:\\", 0x00020000 },
            {"S:\\", 0x00040000 },
            {"T:\\", 0x00080000 },
            {"U:\\", 0x00100000 },
            {"V:\\", 0x00200000 },
            {"W:\\", 0x00400000 },
            {"X:\\", 0x00800000 },
            {"Y:\\", 0x01000000 },
            {"Z:\\", 0x02000000 }
        };

        private const string _noDrivesKey = "NoDrives";
        private const string _jsonFile = "HiddenDrives.json";
        private readonly string _folderPath;
        private readonly IAbLog _log;
        private readonly AbCommons.Models.AppInformation _appInformation;

        public ICommand SetDriveHiddenStateCommand { get; }
        public ICommand RestartExplorerCommand { get; }
        public ICommand ReloadDrivesCommand { get; }

        public HideDriveSelectorViewModel()
        {
            _log = MinoDor.AbstractApplication.Log;
            _appInformation = MinoDor.AbstractApplication.AppInformation;
            _folderPath = ApplicationPathHelper.GetApplicationLocalAppDataPath(_appInformation);

            SetDriveHiddenStateCommand = new RelayCommand(SetDriveHiddenState);
            RestartExplorerCommand = new RelayCommand(RestartExplorer);
            ReloadDrivesCommand = new RelayCommand(ReloadDrives);

            // Exposed as IEnumerable but built as an ObservableCollection, so LoadAllDiskDrives
            // can clear and refill this same instance instead of replacing it.
            DiskDrives = new ObservableCollection<DiskDriveInfo>();
            LoadAllDiskDrives();
            // Flags are applied after the list is built, because the rebuild sets every drive's
            // hidden flag to false.
            LoadHiddenDrives();
        }

        private void ReloadDrives(object obj)
        {
            LoadAllDiskDrives();
            LoadHiddenDrives();
        }

        private void LoadHiddenDrives()
        {
            // Saved entries are matched to current drives by DiskName only. A saved drive that is
            // no longer present is skipped, and a missing file or null result leaves the flags as
            // they are.
            var path = Path.Combine(_folderPath, _jsonFile);
            if (File.Exists(path))
            {
                var collection = SerializationHelper.JsonDeserializeFromFile<List<DiskDriveInfo>>(path);
                if (collection != null)
                {
                    _log?.Info("Load hidden drives ...");
                    foreach (var item in collection)
                    {
                        foreach (var diskDrive in DiskDrives)
                        {
                            if (item.DiskName.Equals(diskDrive.DiskName))
                            {
                                _log?.Info($"Set {diskDrive.DiskName} as hidden drive.");
                                diskDrive.IsHidden = true;
                            }
                        }
                    }
                }
            }
        }

        private void SaveHiddenDrives()
        {
            var path = Path.Combine(_folderPath, _jsonFile);
            // Only hidden drives are written, so the file holds the same set that was just ORed
            // into the registry value.
            var hidden = DiskDrives.Where(x => x.IsHidden).ToList();
            SerializationHelper.JsonSerializeToFile(hidden, path);
        }

        private void RestartExplorer(object obj)
        {
            _log?.Info("Restart Explorer ...");
            // Scans every process for one whose main module path ends in \windows\explorer.exe on
            // any drive letter, compared case-insensitively. Reading MainModule can throw for
            // processes this one cannot inspect; such errors are logged and the scan moves on.
            foreach (var process in Process.GetProcesses())
            {
                try
                {
                    if (process.MainModule.FileName.EndsWith(@":\windows\explorer.exe", StringComparison.OrdinalIgnoreCase))
                    {
                        _log?.Info($"Killed Process: {process.Handle.ToString()}");
                        process.Kill();
                        // Stops after the first match, so at most one Explorer process is killed.
                        break;
                    }
                }
                catch (Exception e)
                {
                    _log?.Error("Error while restarting Explorer", e);
                }
            }
            // A new Explorer is started from the Windows folder even when no process was found or
            // killed.
            Process.Start(
            Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                    "explorer.exe"));
        }

        private void SetDriveHiddenState(object obj)
        {
            _log?.Info("Open registry key ...");
            // Opened writable under HKEY_CURRENT_USER. If the key does not exist the call returns
            // null, and nothing is written or saved.
            using (var regKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer", true))
            {
                if (regKey != null)
                {
                    if (!regKey.GetValueNames().Contains(_noDrivesKey))
                    {
                        _log?.Info($"{_noDrivesKey} not found. Create binary entry ...");
                        // Ensures the value exists as a DWORD before it is overwritten below.
                        regKey.SetValue(_noDrivesKey, 0, RegistryValueKind.DWord);
                    }

                    // Built from scratch each time, so unflagged drives are shown again. With C
                    // and D hidden the value is 0x4 | 0x8 = 0xC; with none hidden it is 0.
                    uint result = 0;

                    foreach (var diskDrive in DiskDrives)
                    {
                        if (diskDrive.IsHidden)
                        {
                            _log?.Info($"Drive {diskDrive.DiskName} selected to be hidden ...");
                            result |= diskDrive.HideCode;
                        }
                    }
                    regKey.SetValue(_noDrivesKey, result, RegistryValueKind.DWord);
                    // The JSON is saved only after the registry write, so the file mirrors what
                    // was just written.
                    SaveHiddenDrives();
                }
            }
        }

        private void LoadAllDiskDrives()
        {
            _log?.Info("Load all disk drives ...");
            // Clearing drops all previous IsHidden flags; LoadHiddenDrives has to run afterwards
            // to restore them.
            if (DiskDrives is ICollection<DiskDriveInfo> collection)
            {
                collection.Clear();
                foreach (var drive in DriveInfo.GetDrives())
                {
                    _log?.Info($"Added {drive.Name} to the list.");
                    // VolumeLabel is read only for ready drives, because DriveInfo throws for
                    // drives that are not ready, such as an empty optical drive. The drive's bit
                    // is looked up by its root name, so "C:\" gives 0x4.
                    collection.Add(new DiskDriveInfo(drive.Name, drive.IsReady ? drive.VolumeLabel : string.Empty, false, _hideCodes[drive.Name]));
                }
            }
        }
    }
}
