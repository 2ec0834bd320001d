/*
 * Builds a tile for Windows service start modes: a background thread loads all services, derives
 * recommendations from them and counts those not ignored. The command applies each non-ignored
 * recommendation by changing the named service's start mode and recording the old and new mode as
 * a BackupEntry. The services are then reloaded once, and all backups are saved together, with the
 * BackupController created only when there is something to save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using MinoDor;
using DorraVik;
using DorraVik.Model;
using JalbeTro;
using JalbeTro.Model;
using RecommendationProvider;
using RecommendationProvider.Model;

namespace PCFresh.ViewModel.ViewModels.Controls.LiveTiles;

public class ServiceLiveTileViewModel : BaseViewModel, ILiveTile
{
    #region Private Members

    private readonly AbServiceController _controller;
    private readonly RecommendationController _recommendationController;
    private readonly Lazy<BackupController> _backupController;

    private int _count;
    private bool _inProgress;

    #endregion Private Members

    public ServiceLiveTileViewModel()
    {
        _controller = new AbServiceController(AbstractApplication.Log);
        _recommendationController = new RecommendationController(AbstractApplication.AppInformation, AbstractApplication.Language, AbstractApplication.Log);
        // Lazy, so the BackupController exists only after the first non-empty save.
        _backupController = new Lazy<BackupController>(() => new BackupController(AbstractApplication.AppInformation, AbstractApplication.Language, AbstractApplication.Log));

        // Until this thread finishes, Recommendations and WindowsServices are null and
        // AcceptRecommendations returns at once.
        Thread getInfosThread = new(GetServiceInformation);
        getInfosThread.Start();

        AcceptRecommendationsCommand = new RelayCommand(AcceptRecommendations);
    }

    public void GetServiceInformation()
    {
        UpdateRecommendations();
    }

    #region Properties

    public int Count
    {
        get => _count;
        private set => SetProperty(ref _count, value);
    }

    public bool InProgress
    {
        get => _inProgress;
        private set => SetProperty(ref _inProgress, value);
    }

    public ICommand AcceptRecommendationsCommand { get; }
    /// <summary>
    /// Both lists are set together by UpdateRecommendations and raise no change notification.
    /// </summary>
    public List<Recommendation> Recommendations { get; private set; }
    public List<WindowsService> WindowsServices { get; private set; }

    #endregion Properties

    private async void AcceptRecommendations(object? parameter)
    {
        if(Recommendations == null)
        {
            return;
        }

        InProgress = true;
        await Task.Run(() =>
        {
            IEnumerable<Recommendation> recommendations = Recommendations.Where(r => r.Ignore == false);

            List<BackupEntry> backupEntries = new List<BackupEntry>();

            foreach (Recommendation recommendation in recommendations)
            {
                // Names match ignoring case; First throws when no service has the recommendation's
                // name, which ends the loop.
                WindowsService windowsService = WindowsServices.Where(s => s.Name.Equals(recommendation.Name, StringComparison.OrdinalIgnoreCase)).First();

                // The entry is built before ChangeStartMode, so StartMode holds the mode from
                // before the change.
                BackupEntry backupEntry = new()
                {
                    Name = windowsService.Name,
                    Description = string.Format(AbstractApplication.Language.GetTranslation("PCFresh.ServiceView.Backup.ChangedValue"),
                        windowsService.StartMode, ((ServiceRecommendation) recommendation).StartTypeSuggestion.ToString()),
                    OldValue = new object[]{windowsService.StartMode.ToString()},
                    NewValue = new object[]{((ServiceRecommendation) recommendation).StartTypeSuggestion.ToString()},
                    Type = BackupTargetType.Service
                };
                // StartTypeSuggestion here is the same value recorded as NewValue above.
                windowsService.ChangeStartMode(((ServiceRecommendation) recommendation).StartTypeSuggestion);

                backupEntries.Add(backupEntry);
            }

            // Reloaded once after all changes, so Count drops only at the end of the run.
            UpdateRecommendations();

            // Saved after the refresh; with no entries nothing is saved.
            BackupSettings(backupEntries);
        });
        InProgress = false;
    }

    #region Private Methods

    private void UpdateRecommendations()
    {
        WindowsServices = _controller.GetAllServices();
        Recommendations = _recommendationController.GetRecommendations(WindowsServices);
        // E.g. 4 recommendations, 1 ignored, give Count 3.
        Count = Recommendations.Count(r => r.Ignore == false);
    }

    private void BackupSettings(List<BackupEntry> backups)
    {
        if(!backups.Any())
        {
            return;
        }

        _backupController.Value.Backup(backups);
    }

    #endregion Private Methods
}
