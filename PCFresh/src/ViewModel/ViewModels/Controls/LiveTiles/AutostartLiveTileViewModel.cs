/*
 * Builds a dashboard tile that counts the autostart recommendations not marked Ignore and applies
 * them all on command. The constructor starts a background thread that reads the startup entries
 * from AbStartupController, hands them to RecommendationController and sets Count from the result;
 * every property setter goes through SetProperty. AcceptRecommendationsCommand runs
 * AcceptRecommendations, which sets InProgress, walks the non-ignored recommendations on a pool
 * thread, matches each to a startup entry, wraps the pair with GetRecommendedAutostart and then
 * deletes the entry or changes its status according to the suggestion, refreshing after each one.
 * Icon creation inside GetRecommendedAutostart is passed to the application dispatcher.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.ViewModels;
using MinoDor;
using RecommendationProvider;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Autostarts;
using RecommendationProvider.Model.Enums;
using AbStartup;
using AbStartup.Enums;
using AbStartup.Interfaces;
using AbStartup.Models;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace PCFresh.ViewModel.ViewModels.Controls.LiveTiles;

public class AutostartLiveTileViewModel : BaseViewModel, ILiveTile
{
    #region Private Members

    private readonly AbStartupController _controller;
    private readonly RecommendationController _recommendationController;

    /// <summary>
    /// Number of recommendations whose Ignore is false, as last computed by UpdateRecommendations.
    /// </summary>
    private int _count;
    /// <summary>
    /// Both lists are replaced whole on each refresh, never edited in place; Autostarts is the pool
    /// that AcceptRecommendations searches for the entry matching each recommendation.
    /// </summary>
    private List<IAutostartEntry>? _autostarts;
    private List<Recommendation>? _recommendations;

    /// <summary>
    /// True only while AcceptRecommendations is applying changes.
    /// </summary>
    private bool _inProgress;

    #endregion Private Members

    public AutostartLiveTileViewModel()
    {
        _controller = new AbStartupController();
        _recommendationController = new RecommendationController(AbstractApplication.AppInformation, AbstractApplication.Language, AbstractApplication.Log);

        // The first load runs on its own thread so the constructor returns at once; until it ends,
        // Autostarts and Recommendations are null and Count is 0, and AcceptRecommendations
        // returns on its null check.
        Thread getInfosThread = new(GetAutostartInformation);
        getInfosThread.Start();

        AcceptRecommendationsCommand = new RelayCommand(AcceptRecommendations);
    }

    private void GetAutostartInformation()
    {
        UpdateRecommendations();
    }

    #region Properties

    public int Count
    {
        get => _count;
        private set => SetProperty(ref _count, value);
    }

    public List<IAutostartEntry>? Autostarts
    {
        get => _autostarts;
        private set => SetProperty(ref _autostarts, value);
    }

    public List<Recommendation>? Recommendations
    {
        get => _recommendations;
        private set => SetProperty(ref _recommendations, value);
    }

    public bool InProgress
    {
        get => _inProgress;
        private set => SetProperty(ref _inProgress, value);
    }

    public ICommand AcceptRecommendationsCommand { get; }

    #endregion Properties

    private void UpdateRecommendations()
    {
        // Autostarts is set first because the recommendations are computed from it.
        Autostarts = _controller.GetAutostartEntries(false).Items;
        Recommendations = _recommendationController.GetAutostartRecommendations(Autostarts);
        // Only active recommendations count, e.g. 5 recommendations of which 2 are ignored give
        // Count 3.
        Count = Recommendations.Count(r => r.Ignore == false);
    }

    /// <summary>
    /// Returns to the caller at the await; InProgress stays true until the pool work is done and is
    /// reset in the continuation.
    /// </summary>
    private async void AcceptRecommendations(object? parameter)
    {
        if(Recommendations == null)
        {
            return;
        }

        InProgress = true;
        await Task.Run(() =>
        {
            // Recommendations is read once here, so the loop keeps walking this list even though
            // UpdateRecommendations replaces the property after every step; Autostarts, read
            // inside the match below, is the refreshed one.
            IEnumerable<Recommendation> recommendations = Recommendations.Where(r => r.Ignore == false);
            foreach(Recommendation? recommendation in recommendations)
            {
                // Null when no startup entry has the recommendation's name;
                // GetRecommendedAutostart then dereferences the path. A registry recommendation
                // names its key too, so the right copy of a duplicate is chosen.
                IAutostartEntry? autostartEntry = Autostarts.FirstOrDefault(a => recommendation.Name.Equals(a?.Name)
                    && (recommendation is not AutostartRegistryRecommendation registryRecommendation
                        || (a is RegistryEntry entry && string.Equals(entry.RegistryKey?.Name, registryRecommendation.RegistryPath, System.StringComparison.OrdinalIgnoreCase))));

                PCFresh.Model.RecommendedAutostart recommendedAutostart = GetRecommendedAutostart(autostartEntry, recommendation);

                // Only non-ignored recommendations reach this loop, so the wrapper's
                // Recommendation is the one passed in; the cast expects an
                // AutostartRecommendation. A suggestion other than these four changes nothing, but
                // the refresh below still runs.
                if (((AutostartRecommendation) recommendedAutostart.Recommendation).Suggestion == AutostartSuggestion.Delete)
                {
                    recommendedAutostart.AutostartItem.Delete();
                    AbstractApplication.Log.Info("Recommendation Delete Autostart executed: " + recommendedAutostart.AutostartItem.Name + " - " + recommendedAutostart.AutostartItem.Path);
                }
                else if (((AutostartRecommendation) recommendedAutostart.Recommendation).Suggestion == AutostartSuggestion.Restructure)
                {
                    // Restructure applies the status carried by SuggestedAutostart, where the next
                    // two branches set a fixed status.
                    recommendedAutostart.AutostartItem.ChangeStatus(((AutostartRecommendation) recommendedAutostart.Recommendation).SuggestedAutostart.Status);
                    AbstractApplication.Log.Info("Recommendation Restructure Autostart executed: " + recommendedAutostart.AutostartItem.Name + " - " + recommendedAutostart.AutostartItem.Path);
                }
                else if(((AutostartRecommendation) recommendedAutostart.Recommendation).Suggestion == AutostartSuggestion.Deactivate)
                {
                    recommendedAutostart.AutostartItem.ChangeStatus(Status.Deactivated);
                    AbstractApplication.Log.Info("Recommendation Deactivate Autostart executed: " + recommendedAutostart.AutostartItem.Name + " - " + recommendedAutostart.AutostartItem.Path);
                }
                else if(((AutostartRecommendation) recommendedAutostart.Recommendation).Suggestion == AutostartSuggestion.Delay_Autostart)
                {
                    recommendedAutostart.AutostartItem.ChangeStatus(Status.Delayed);
                    AbstractApplication.Log.Info("Recommendation Delay Autostart executed: " + recommendedAutostart.AutostartItem.Name + " - " + recommendedAutostart.AutostartItem.Path);
                }

                // Refreshing after each item keeps Autostarts and Count current during the run, so
                // the tile's number drops step by step; each refresh reads all startup entries
                // again.
                UpdateRecommendations();
            }
        });
        InProgress = false;
    }

    /// <summary>
    /// Pairs an entry and its recommendation with an icon taken from the entry's file, or with the
    /// defaultIcon resource when the file does not exist.
    /// </summary>
    private PCFresh.Model.RecommendedAutostart GetRecommendedAutostart(IAutostartEntry? autostartEntry, Recommendation recommendation)
    {
        PCFresh.Model.RecommendedAutostart recommendedAutostart = null;
        // Bitmap sources must be made on the UI thread, so icon creation runs on the
        // application dispatcher and is waited for.
        Dispatcher dispatcher = Application.Current.Dispatcher;

        ImageSource? image = null;
        if (File.Exists(autostartEntry.Path))
        {
            try
            {
                if(File.Exists(autostartEntry.Path))
                {
                    // ExtractAssociatedIcon yields the icon shown for that file.
                    System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(autostartEntry.Path);

                    if (icon != null)
                    {
                        // Invoke waits, so image is set before it is passed to the constructor
                        // below.
                        dispatcher.Invoke(() =>
                        {
                            // The rectangle spans the whole icon, e.g. 0, 0, 32, 32 for a 32 by 32
                            // icon.
                            image = Imaging.CreateBitmapSourceFromHIcon(
                                icon.Handle,
                                new Int32Rect(0, 0, icon.Width, icon.Height),
                                BitmapSizeOptions.FromEmptyOptions());
                        });
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Any failure while reading or converting the icon leaves the image null and is
                // logged; the wrapper is still built below.
                image = null;
                AbstractApplication.Log.Error("The specified path could not be resolved: " + autostartEntry.Path, exc);
            }
        }
        else
        {
            // Missing files fall back to the shared defaultIcon resource, also set on the dispatcher.
            dispatcher.Invoke(() =>
                {
                    image = (BitmapImage) Application.Current.FindResource("defaultIcon");
                });
        }

        // An ignored recommendation is passed on as null, so the wrapper carries no action for
        // that entry.
        if (!recommendation.Ignore)
        {
            recommendedAutostart = new PCFresh.Model.RecommendedAutostart(autostartEntry, recommendation, image);
        }
        else
        {
            recommendedAutostart = new PCFresh.Model.RecommendedAutostart(autostartEntry, null, image);
        }

        return recommendedAutostart;
    }
}
