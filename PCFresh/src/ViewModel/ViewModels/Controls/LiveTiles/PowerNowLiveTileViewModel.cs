/*
 * Live tile view model that mirrors whether the shared App.PowerNowViewModel configuration is
 * active, exposing that state as a flag and a 0-or-1 count. The tile reads the state once at
 * construction and again only after its command runs. The command triggers the shared PowerNow
 * command, recomputes both properties and logs a local activation or deactivation telemetry event.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbTelemetry;
using PCFresh.ViewModel.Converter;

namespace PCFresh.ViewModel.ViewModels.Controls.LiveTiles {
    public class PowerNowLiveTileViewModel : BaseViewModel, ILiveTile {
        #region fields

        private bool _isPowerNowActive;
        private int  _count;

        #endregion

        public PowerNowLiveTileViewModel() {
            PnViewModel                        = App.PowerNowViewModel;
            IsPowerNowActive                   = PnViewModel.Configuration.IsActive;
            // Count is 1 when PowerNow is active, otherwise 0.
            Count                              = IsPowerNowActive ? 1 : 0;
            AcceptRecommendationsCommand       = new RelayCommand(AcceptRecommendations);
        }

        #region props

        public PowerNowViewModel PnViewModel {
            get;
        }

        public bool IsPowerNowActive {
            get => _isPowerNowActive;
            private set => SetProperty(ref _isPowerNowActive, value, nameof(IsPowerNowActive));
        }

        public int Count {
            get => _count;
            private set => SetProperty(ref _count, value, nameof(Count));
        }

        public ICommand AcceptRecommendationsCommand {
            get;
        }

        private void AcceptRecommendations(object parameter) {
            PnViewModel.ExecutePowerNowCommand.Execute(false);

            PowerNowBoolToIntConverter converter = new PowerNowBoolToIntConverter();

            // The PowerNow command runs first, so the converter reads the configuration after that
            // change. IsPowerNowActive is then derived from Count rather than from the
            // configuration directly.
            Count              = (int) converter.Convert(PnViewModel.Configuration.IsActive, typeof(int), null, CultureInfo.CurrentCulture);
            IsPowerNowActive   =  Count > 0;

            // Reads the configuration again instead of IsPowerNowActive, so the logged event
            // follows the configuration itself.
            if (PnViewModel.Configuration.IsActive) {
                AbTelemetryFacade.AddLocalEventTelemetry("UsageData", "PowerNowModeActivated", null, 1, DateTime.Now, false);
            } else {
                AbTelemetryFacade.AddLocalEventTelemetry("UsageData", "PowerNowModeDeActivated", null, 0, DateTime.Now, false);
            }
        }

        #endregion
    }
}
