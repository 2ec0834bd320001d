using AbCommons.ViewModels;

namespace PCFresh.ViewModel.ViewModels.Controls
{
    /// <summary>
    /// One drive of the hide-drive selector: its name (e.g. "C:\"), its label, its bit of the NoDrives mask and
    /// whether it is to be hidden. The hidden ones are saved as a JSON list.
    /// </summary>
    public class DiskDriveInfo : BaseViewModel
    {
        private bool _isHidden;

        public DiskDriveInfo(string diskName, string volumeLabel, bool isHidden, uint hideCode)
        {
            DiskName = diskName;
            VolumeLabel = volumeLabel;
            _isHidden = isHidden;
            HideCode = hideCode;
        }

        public string DiskName { get; }

        public string VolumeLabel { get; }

        public uint HideCode { get; }

        /// <summary>
        /// Ticked in the list; written to the registry only by the selector's SetDriveHiddenStateCommand.
        /// </summary>
        public bool IsHidden
        {
            get => _isHidden;
            set => SetProperty(ref _isHidden, value);
        }
    }
}
