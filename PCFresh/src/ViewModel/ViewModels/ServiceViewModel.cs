using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using DorraVik;
using DorraVik.Model;
using DorraVik.Model.Enums;
using JalbeTro;
using JalbeTro.Model;
using MinoDor;
using RecommendationProvider;
using RecommendationProvider.Model;
using ServiceItem = System.Collections.Generic.KeyValuePair<DorraVik.Model.WindowsService, RecommendationProvider.Model.Recommendation>;

namespace PCFresh.ViewModel.ViewModels
{
    /// <summary>
    /// The services screen: every installed service (Key) with its recommendation (Value, null when
    /// there is none). A start mode is backed up before it is changed, as the dashboard tile does.
    /// </summary>
    public class ServiceViewModel : BaseViewModel
    {
        private readonly AbServiceController _controller;
        private readonly RecommendationController _recommendationController;
        private readonly Lazy<BackupController> _backupController;

        private List<ServiceItem> _services = new();
        private string _searchText = string.Empty;
        private bool _showRecommendedOnly;

        public ServiceViewModel()
        {
            _controller = new AbServiceController(AbstractApplication.Log);
            _recommendationController = new RecommendationController(AbstractApplication.AppInformation, AbstractApplication.Language, AbstractApplication.Log);
            _backupController = new Lazy<BackupController>(() => new BackupController(AbstractApplication.AppInformation, AbstractApplication.Language, AbstractApplication.Log));

            ChangeStartModeCommand = new RelayCommand(p => ChangeStartMode(((ServiceItem) p).Key, ((ServiceItem) p).Key.SelectedStartMode));
            AcceptRecommendationCommand = new RelayCommand(p => ChangeStartMode(((ServiceItem) p).Key, ((ServiceRecommendation) ((ServiceItem) p).Value).StartTypeSuggestion),
                p => p is ServiceItem { Value: { Ignore: false } });
            IgnoreRecommendationCommand = new RelayCommand(IgnoreRecommendation, p => p is ServiceItem { Value: not null });

            // Services and recommendations are loaded off the UI thread; the list is empty until then.
            Task.Run(UpdateServices);
        }

        #region Properties

        /// <summary>
        /// The services whose name contains the search text; with <see cref="ShowRecommendedOnly"/> only
        /// those with a recommendation that is not ignored.
        /// </summary>
        public List<ServiceItem> Services => _services
            .Where(s => (!ShowRecommendedOnly || s.Value is { Ignore: false }) && s.Key.Name.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
            .ToList();

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value ?? string.Empty))
                {
                    InvokePropertyChanged(nameof(Services));
                }
            }
        }

        public bool ShowRecommendedOnly
        {
            get => _showRecommendedOnly;
            set
            {
                if (SetProperty(ref _showRecommendedOnly, value))
                {
                    InvokePropertyChanged(nameof(Services));
                }
            }
        }

        /// <summary>
        /// The start modes a service can be given.
        /// </summary>
        public ServiceStartType[] StartModes { get; } = { ServiceStartType.Automatic, ServiceStartType.AutomaticDelayedStart, ServiceStartType.Manual, ServiceStartType.Disabled };

        /// <summary>
        /// Gives the service (parameter: a list item) the start mode selected for it.
        /// </summary>
        public ICommand ChangeStartModeCommand { get; }

        /// <summary>
        /// Gives the service (parameter: a list item) the recommended start mode.
        /// </summary>
        public ICommand AcceptRecommendationCommand { get; }

        /// <summary>
        /// Ignores the item's recommendation, or takes an ignored one back.
        /// </summary>
        public ICommand IgnoreRecommendationCommand { get; }

        #endregion Properties

        #region Private Methods

        private void UpdateServices()
        {
            List<WindowsService> services = _controller.GetAllServices();
            List<Recommendation> recommendations = _recommendationController.GetRecommendations(services);
            _services = services
                .Select(s => new ServiceItem(s, recommendations.FirstOrDefault(r => string.Equals(r.Name, s.Name, StringComparison.OrdinalIgnoreCase))))
                .ToList();
            InvokePropertyChanged(nameof(Services));
        }

        private void ChangeStartMode(WindowsService service, ServiceStartType startMode)
        {
            _backupController.Value.Backup(new List<BackupEntry>
            {
                new()
                {
                    Name = service.Name,
                    Description = string.Format(AbstractApplication.Language.GetTranslation("PCFresh.ServiceView.Backup.ChangedValue"), service.StartMode, startMode),
                    OldValue = new object[] { service.StartMode.ToString() },
                    NewValue = new object[] { startMode.ToString() },
                    Type = BackupTargetType.Service
                }
            });
            service.ChangeStartMode(startMode);
            UpdateServices();
        }

        private void IgnoreRecommendation(object parameter)
        {
            ((ServiceRecommendation) ((ServiceItem) parameter).Value).IgnoreItem();
            InvokePropertyChanged(nameof(Services));
        }

        #endregion Private Methods
    }
}
