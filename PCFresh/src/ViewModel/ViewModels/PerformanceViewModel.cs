using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using JalbeTro;
using JalbeTro.Model;
using MinoDor;
using PerformanceManager;
using PerformanceManager.Interfaces;
using PerformanceManager.Models;
using RecommendationProvider;
using RecommendationProvider.Model;
using PerformanceItem = System.Collections.Generic.KeyValuePair<PerformanceManager.Interfaces.IPerformanceEntry, RecommendationProvider.Model.Recommendation>;

namespace PCFresh.ViewModel.ViewModels
{
    /// <summary>
    /// The performance screen: the performance settings by category with their recommendations. A
    /// recommendation is applied to one setting as the dashboard tile applies them all, backed up first.
    /// </summary>
    public class PerformanceViewModel : BaseViewModel
    {
        private readonly PerformanceController _controller;
        private readonly PerformanceRecommendationController _recommendationController;
        private readonly Lazy<BackupController> _backupController;

        private Dictionary<string, List<PerformanceItem>> _categories = new();

        public PerformanceViewModel()
        {
            _controller = new PerformanceController(AbstractApplication.Language, AbstractApplication.Log);
            _recommendationController = new PerformanceRecommendationController(AbstractApplication.AppInformation, AbstractApplication.Language, AbstractApplication.Log);
            _backupController = new Lazy<BackupController>(() => new BackupController(AbstractApplication.AppInformation, AbstractApplication.Language, AbstractApplication.Log));

            AcceptRecommendationCommand = new RelayCommand(AcceptRecommendation, p => p is PerformanceItem { Value: { Ignore: false } });
            IgnoreRecommendationCommand = new RelayCommand(IgnoreRecommendation, p => p is PerformanceItem { Value: not null });

            // Entries and recommendations are loaded off the UI thread; the list is empty until then.
            Task.Run(UpdateEntries);
        }

        #region Properties

        /// <summary>
        /// The settings (Key) with their recommendation (Value, null when there is none), by the name
        /// of their category.
        /// </summary>
        public Dictionary<string, List<PerformanceItem>> Categories
        {
            get => _categories;
            private set => SetProperty(ref _categories, value);
        }

        /// <summary>
        /// Gives the setting (parameter: a list item) its recommended value.
        /// </summary>
        public ICommand AcceptRecommendationCommand { get; }

        /// <summary>
        /// Ignores the item's recommendation, or takes an ignored one back.
        /// </summary>
        public ICommand IgnoreRecommendationCommand { get; }

        #endregion Properties

        #region Private Methods

        private async Task UpdateEntries()
        {
            List<IPerformanceEntry> entries = await _controller.GetPerformanceEntriesAsync();
            List<Recommendation> recommendations = _recommendationController.GetRecommendations(entries).ToList();
            Categories = entries
                .Zip(recommendations, (entry, recommendation) => new PerformanceItem(entry, recommendation))
                .GroupBy(item => item.Key.Category.ToString())
                .ToDictionary(group => group.Key, group => group.ToList());
        }

        /// <summary>
        /// Registry values are backed up as the performance setting, a service's start mode as the
        /// service, so that a restore finds them again.
        /// </summary>
        private async void AcceptRecommendation(object parameter)
        {
            PerformanceItem item = (PerformanceItem) parameter;
            object value = ((PerformanceRecommendation) item.Value).RecommendedValue;
            BackupEntry? backupEntry = item.Key switch
            {
                RegistryPerformanceEntry registryEntry => new BackupEntry { Type = BackupTargetType.Performance, Name = registryEntry.Name, OldValue = registryEntry.RegKeyItems.Select(i => i.CurrentValue).ToArray() },
                WindowsServiceEntry { WindowsService: { } service } => new BackupEntry { Type = BackupTargetType.Service, Name = service.Name, OldValue = new object[] { service.StartMode.ToString() } },
                _ => null
            };

            if (backupEntry != null)
            {
                backupEntry.NewValue = new[] { value };
                backupEntry.Description = string.Format(AbstractApplication.Language.GetTranslation("PCFresh.PerformanceView.Backup.ChangedValue"),
                    item.Key.Name, backupEntry.OldValue[0], value);
                _backupController.Value.Backup(new List<BackupEntry> { backupEntry });
            }

            if (item.Key is PowershellEntry powershellEntry)
            {
                // Waits for DISM to switch the feature, so the refresh reads the new state.
                await powershellEntry.ChangeAsync(value);
            }
            else
            {
                item.Key.Change(value);
            }
            await UpdateEntries();
        }

        private async void IgnoreRecommendation(object parameter)
        {
            PerformanceItem item = (PerformanceItem) parameter;
            ((PerformanceRecommendation) item.Value).IgnoreItem(item.Key);
            await UpdateEntries();
        }

        #endregion Private Methods
    }
}
