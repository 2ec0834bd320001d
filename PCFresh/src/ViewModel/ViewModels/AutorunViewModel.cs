using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AbCommons.Commands;
using AbCommons.ViewModels;
using AbStartup;
using AbStartup.Enums;
using AbStartup.Interfaces;
using AbStartup.Models;
using MinoDor;
using PCFresh.Model;
using RecommendationProvider;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Autostarts;

namespace PCFresh.ViewModel.ViewModels
{
    /// <summary>
    /// The autorun screen: every autostart entry with its recommendation (null when there is none or
    /// it is ignored). An entry can be deactivated or activated, deleted, or its recommendation ignored.
    /// </summary>
    public class AutorunViewModel : BaseViewModel
    {
        private readonly AbStartupController _controller;
        private readonly RecommendationController _recommendationController;

        private List<RecommendedAutostart> _autostarts = new();
        private string _searchText = string.Empty;
        private bool _showRecommendedOnly;

        public AutorunViewModel()
        {
            _controller = new AbStartupController();
            _recommendationController = new RecommendationController(AbstractApplication.AppInformation, AbstractApplication.Language, AbstractApplication.Log);

            ChangeStatusCommand = new RelayCommand(ChangeStatus);
            DeleteCommand = new RelayCommand(Delete);
            IgnoreRecommendationCommand = new RelayCommand(IgnoreRecommendation, p => p is RecommendedAutostart { Recommendation: not null });

            // Entries and recommendations are loaded off the UI thread; the list is empty until then.
            Task.Run(UpdateAutostarts);
        }

        #region Properties

        /// <summary>
        /// The entries whose name contains the search text; with <see cref="ShowRecommendedOnly"/> only
        /// those with a recommendation.
        /// </summary>
        public List<RecommendedAutostart> Autostarts => _autostarts
            .Where(a => (!ShowRecommendedOnly || a.Recommendation != null) && a.AutostartItem.Name.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
            .ToList();

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value ?? string.Empty))
                {
                    InvokePropertyChanged(nameof(Autostarts));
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
                    InvokePropertyChanged(nameof(Autostarts));
                }
            }
        }

        /// <summary>
        /// Deactivates an active entry and activates a deactivated one (parameter: a list item).
        /// </summary>
        public ICommand ChangeStatusCommand { get; }

        public ICommand DeleteCommand { get; }

        public ICommand IgnoreRecommendationCommand { get; }

        #endregion Properties

        #region Private Methods

        private void UpdateAutostarts()
        {
            List<IAutostartEntry> entries = _controller.GetAutostartEntries(false).Items;
            List<Recommendation> recommendations = _recommendationController.GetAutostartRecommendations(entries);
            _autostarts = entries
                .Select(e => new RecommendedAutostart(e, recommendations.FirstOrDefault(r => !r.Ignore && IsRecommendationFor(r, e)), GetImage(e.Path)))
                .ToList();
            InvokePropertyChanged(nameof(Autostarts));
        }

        /// <summary>
        /// Matched as the dashboard tile matches them: by name, and a registry recommendation by its key too.
        /// </summary>
        private static bool IsRecommendationFor(Recommendation recommendation, IAutostartEntry entry)
        {
            return recommendation.Name.Equals(entry.Name)
                && (recommendation is not AutostartRegistryRecommendation registryRecommendation
                    || (entry is RegistryEntry registryEntry && string.Equals(registryEntry.RegistryKey?.Name, registryRecommendation.RegistryPath, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// The program's icon, frozen so the UI thread can show it; null when the file is missing.
        /// </summary>
        private static ImageSource GetImage(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            using (System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(path))
            {
                BitmapSource image = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                image.Freeze();
                return image;
            }
        }

        private void ChangeStatus(object parameter)
        {
            RecommendedAutostart autostart = (RecommendedAutostart) parameter;
            autostart.AutostartItem.ChangeStatus(autostart.IsActive ? Status.Deactivated : Status.Activated);
            AbstractApplication.Log.Info("Autostart status changed: " + autostart.AutostartItem.Name + " - " + autostart.AutostartItem.Path);
            UpdateAutostarts();
        }

        private void Delete(object parameter)
        {
            IAutostartEntry entry = ((RecommendedAutostart) parameter).AutostartItem;
            entry.Delete();
            AbstractApplication.Log.Info("Autostart deleted: " + entry.Name + " - " + entry.Path);
            UpdateAutostarts();
        }

        private void IgnoreRecommendation(object parameter)
        {
            ((AutostartRecommendation) ((RecommendedAutostart) parameter).Recommendation).IgnoreItem();
            UpdateAutostarts();
        }

        #endregion Private Methods
    }
}
