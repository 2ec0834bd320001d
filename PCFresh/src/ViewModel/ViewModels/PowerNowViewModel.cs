using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using PowerNow.Model;

namespace PCFresh.ViewModel.ViewModels
{
    /// <summary>
    /// The shared PowerNow state of the program (App.PowerNowViewModel).
    /// </summary>
    public class PowerNowViewModel : BaseViewModel
    {
        private PowerNowConfiguration _configuration = new PowerNowConfiguration();

        public PowerNowViewModel()
        {
            ExecutePowerNowCommand = new RelayCommandGeneric<bool>(SwitchMode);
        }

        public PowerNowConfiguration Configuration
        {
            get => _configuration;
            private set => SetProperty(ref _configuration, value);
        }

        /// <summary>
        /// Switches the mode on or off; the parameter tells whether the switch is automatic.
        /// </summary>
        public ICommand ExecutePowerNowCommand { get; }

        private void SwitchMode(bool isAuto)
        {
            Configuration = new PowerNowConfiguration { IsActive = !Configuration.IsActive, IsAuto = isAuto };
        }
    }
}
