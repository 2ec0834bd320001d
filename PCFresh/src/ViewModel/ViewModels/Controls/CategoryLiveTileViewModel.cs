using AbCommons.ViewModels;
using MinoDor;
using PCFresh.Model.Enums;
using PCFresh.ViewModel.ViewModels.Controls.LiveTiles;

namespace PCFresh.ViewModel.ViewModels.Controls
{
    /// <summary>
    /// A dashboard tile of one category: its title and, for the categories with recommendations, the tile view
    /// model that counts and applies them.
    /// </summary>
    public class CategoryLiveTileViewModel : BaseViewModel
    {
        public CategoryLiveTileViewModel(CategoryType type)
        {
            Type = type;
            Title = AbstractApplication.Language.GetTranslation("PCFresh.Dashboard.Category." + type);

            switch (type)
            {
                case CategoryType.Service:
                    LiveTile = new ServiceLiveTileViewModel();
                    break;
                case CategoryType.Autorun:
                    LiveTile = new AutostartLiveTileViewModel();
                    break;
                case CategoryType.Performance:
                    LiveTile = new PerformanceLiveTileViewModel();
                    break;
                case CategoryType.PowerNow:
                    LiveTile = new PowerNowLiveTileViewModel();
                    break;
            }
        }

        public CategoryType Type { get; }

        public string Title { get; }

        /// <summary>
        /// The tile's recommendations (count and accept command); null for the categories that only open a screen.
        /// </summary>
        public ILiveTile LiveTile { get; }
    }
}
