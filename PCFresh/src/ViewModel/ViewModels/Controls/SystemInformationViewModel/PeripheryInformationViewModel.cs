using System.Collections.Generic;
using AbCommons.ViewModels;
using MinoDor;
using TelriTec;
using TelriTec.Models.Hardware;
using TelriTec.Models.Periphery;
using PCFresh.ViewModel.ViewModels.Controls.SystemInformationViewModel;

namespace PCFresh.ViewModel.ViewModels.Controls.SystemInformationViewModel
{
    /// <summary>
    /// This class is the Viewmodel for the PeripheryInformation tab inside the SystemInformationView.
    /// It gathers the information to show from the InformationService project
    /// </summary>
    public class PeripheryInformationViewModel : BaseViewModel
    {
        /// <summary>
        /// Created once per view model and used only by the background thread.
        /// </summary>
        private readonly AbInfoController _infoController;

        private List<CDROM> _roms;
        private List<Keyboard> _keyboards;
        private List<Printer> _printers;
        private List<PointingDevice> _pointingDevices;
        private List<Monitor> _monitors;

        /// <summary>
        /// Initializes the <see cref="PeripheryInformationViewModel"/>.
        /// </summary>
        public PeripheryInformationViewModel()
        {
            _infoController = new AbInfoController(AbstractApplication.Language, AbstractApplication.Log);
            // The lists are fetched on a separate thread so the constructor returns before the
            // queries finish; until then every list property stays null.
            var thread = new System.Threading.Thread(RequestSysteminformation);
            thread.Start();
        }

        /// <summary>
        /// Request all needed information for the porperties in this class in the <see cref="AbInfoController"/>.
        /// </summary>
        private void RequestSysteminformation()
        {
            // Each setter raises its own change notification, so the view fills in one device
            // group at a time in this order, and a slow query delays only the groups after it.
            Roms = _infoController.GetCDROM();
            Keyboards = _infoController.GetKeyboard();
            Printers = _infoController.GetPrinter();
            PointingDevices = _infoController.GetPointingDevice();
            Monitors = _infoController.GetMonitor();
        }

        /// <summary>
        /// Gets or sets the cdrom information to show. 
        /// </summary>
        public List<CDROM> Roms
        {
            get { return _roms; }
            private set { SetProperty(ref _roms, value); }
        }
        
        /// <summary>
        /// Gets or sets the keyboard information to show. 
        /// </summary>
        public List<Keyboard> Keyboards
        {
            get { return _keyboards; }
            private set { SetProperty(ref _keyboards, value); }
        }
        
        /// <summary>
        /// Gets or sets the printer information to show. 
        /// </summary>
        public List<Printer> Printers
        {
            get { return _printers; }
            private set { SetProperty(ref _printers, value); }
        }
        
        /// <summary>
        /// Gets or sets the pointingdevice information to show. 
        /// </summary>
        public List<PointingDevice> PointingDevices
        {
            get { return _pointingDevices; }
            private set { SetProperty(ref _pointingDevices, value); }
        }

        /// <summary>
        /// Gets or sets the monitor information to show. 
        /// </summary>
        public List<Monitor> Monitors
        {
            get { return _monitors; }
            private set { SetProperty(ref _monitors, value); }
        }
    }
}
