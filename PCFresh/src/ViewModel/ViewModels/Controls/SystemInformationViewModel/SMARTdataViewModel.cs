/*
 * Holds a single disk drive for binding, set from the constructor; setting Drive again goes
 * through SetProperty so bound views can be notified.
 */
using AbCommons.ViewModels;
using TelriTec.Models.Hardware;

namespace PCFresh.ViewModel.ViewModels.Controls.SystemInformationViewModel
{
    public class SMARTdataViewModel : BaseViewModel
    {
        private DiskDrive _drive;

        public DiskDrive Drive
        {
            get { return _drive; }
            set { SetProperty(ref _drive, value); }
        }

        public SMARTdataViewModel(DiskDrive drive)
        {
            Drive = drive;
        }
    }
}
