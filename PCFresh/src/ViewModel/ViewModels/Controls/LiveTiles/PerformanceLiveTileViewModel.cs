/*
 * Loads performance entries and their recommendations on a background thread, counts those not
 * ignored, and on command applies each non-ignored recommendation to the entry of the same name.
 * Registry entries get a BackupEntry holding the old values of all their key items before the
 * recommended value is written to each; service entries get a new start mode; PowerShell entries
 * are changed and waited for. After the loop the entries are read again, then the collected
 * backups are saved in one call through a BackupController that is built only on first use.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using JalbeTro;
using JalbeTro.Model;
using AbCommons.Commands;
using AbCommons.ViewModels;
using MinoDor;
using DorraVik.Model.Enums;
using PerformanceManager;
using PerformanceManager.Interfaces;
using PerformanceManager.Models;
using RecommendationProvider;
using RecommendationProvider.Model;
using System;

namespace PCFresh.ViewModel.ViewModels.Controls.LiveTiles;

/// <summary>
/// Dashboard tile for performance settings: registry values, service start modes and Windows Recall,
/// with registry values backed up before they are overwritten.
/// </summary>
public class PerformanceLiveTileViewModel : BaseViewModel, ILiveTile
{
    #region Private Members

    private readonly PerformanceController _controller;
    private readonly PerformanceRecommendationController _recommendationController;
    /// <summary>
    /// Lazy, so no BackupController is created until a run produces at least one backup.
    /// </summary>
    private readonly Lazy<BackupController> _backupController;

    private int _count;
    private bool _inProgress;

    #endregion Private Members

    public PerformanceLiveTileViewModel()
    {
        _controller = new PerformanceController(AbstractApplication.Language, AbstractApplication.Log);
        _recommendationController = new PerformanceRecommendationController(AbstractApplication.AppInformation, AbstractApplication.Language, AbstractApplication.Log);
        _backupController = new Lazy<BackupController>(() => new BackupController(AbstractApplication.AppInformation, AbstractApplication.Language, AbstractApplication.Log));

        // Until this thread finishes, Recommendations and PerformanceEntries are null and
        // AcceptRecommendations returns at once.
        Thread getInfosThread = new(GetPerformanceInformation);
        getInfosThread.Start();

        AcceptRecommendationsCommand = new RelayCommand(AcceptRecommendations);
    }

    public void GetPerformanceInformation()
    {
        UpdateRecommendations();
    }

    public ICommand AcceptRecommendationsCommand { get; }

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
            // The property pattern also drops null items, as Count does.
            IEnumerable<Recommendation> recommendations = Recommendations.Where(r => r is {Ignore: false});

            List<BackupEntry> backupEntries = new List<BackupEntry>();

            foreach(Recommendation recommendation in recommendations)
            {
                PerformanceRecommendation performanceRecommendation = (PerformanceRecommendation) recommendation;
                // Matched by exact name; with no match the entry is null, fits none of the three
                // branches, and that recommendation is skipped without a backup.
                IPerformanceEntry? performanceEntry = PerformanceEntries.FirstOrDefault(p => recommendation.Name.Equals(p?.Name));

                if(performanceEntry is RegistryPerformanceEntry registryPerformanceEntry)
                {
                    // OldValue keeps one slot per RegKeyItem while NewValue holds a single value,
                    // since every item receives the same recommended value.
                    BackupEntry backupEntry = new()
                    {
                        Type = BackupTargetType.Performance,
                        Name = registryPerformanceEntry.Name,
                        NewValue = new object[]{performanceRecommendation.RecommendedValue},
                        OldValue = new object[registryPerformanceEntry.RegKeyItems.Count]
                    };

                    for(int i = 0; i < registryPerformanceEntry.RegKeyItems.Count; i++)
                    {
                        ((object[])backupEntry.OldValue)[i] = registryPerformanceEntry.RegKeyItems[i].CurrentValue;
                    }

                    // The text shows only the first item's old value, e.g. items holding 1 and 1
                    // with a recommended 0 are described as 1 to 0.
                    backupEntry.Description = string.Format(AbstractApplication.Language.GetTranslation("PCFresh.PerformanceView.Backup.ChangedValue"),
                        backupEntry.Name, ((object[])backupEntry.OldValue)[0], ((object[])backupEntry.NewValue)[0]);

                    backupEntries.Add(backupEntry);

                    foreach(RegKeyItem registryPerformanceEntryRegKeyItem in registryPerformanceEntry.RegKeyItems)
                    {
                        registryPerformanceEntryRegKeyItem.SetValue(performanceRecommendation.RecommendedValue);
                    }
                }
                else if(performanceEntry is WindowsServiceEntry windowsServiceEntry)
                {
                    // The cast expects RecommendedValue to hold a ServiceStartType; the same mode
                    // is also stored in SelectedStartMode. No backup is made for services here.
                    windowsServiceEntry.WindowsService.ChangeStartMode((ServiceStartType) performanceRecommendation.RecommendedValue);
                    windowsServiceEntry.WindowsService.SelectedStartMode = (ServiceStartType) performanceRecommendation.RecommendedValue;
                }
                else if(performanceEntry is PowershellEntry powershellEntry)
                {
                    // No backup, as on the Performance screen; waited for so the refresh reads the new state.
                    powershellEntry.ChangeAsync(performanceRecommendation.RecommendedValue).Wait();
                }
            }

            // Refreshed once after all changes, so Count updates only when the loop is done.
            UpdateRecommendations();

            // Saved after the refresh; an empty list saves nothing and leaves the lazy controller
            // unbuilt.
            BackupSettings(backupEntries);
        });
        InProgress = false;
    }

    #region Private Methods

    /// <summary>
    /// Set together by UpdateRecommendations and read by AcceptRecommendations; unlike Count, they
    /// raise no change notification.
    /// </summary>
    public List<Recommendation> Recommendations { get; private set; }
    public List<IPerformanceEntry> PerformanceEntries { get; private set; }

    private void UpdateRecommendations()
    {
        // Runs off the UI thread only, so waiting here for the Recall status blocks no view.
        PerformanceEntries = _controller.GetPerformanceEntriesAsync().Result;
        Recommendations = _recommendationController.GetRecommendations(PerformanceEntries).ToList();
        // Null items are skipped, e.g. null, one ignored and two active give Count 2.
        Count = Recommendations.Count(r => r != null && r.Ignore == false);
    }

    private void BackupSettings(List<BackupEntry> backups)
    {
        if (!backups.Any())
        {
            return;
        }

        _backupController.Value.Backup(backups);
    }

    #endregion Private Methods
}
