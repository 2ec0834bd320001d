using System.Windows.Media;
using AbStartup.Enums;
using AbStartup.Interfaces;
using RecommendationProvider.Model;

namespace PCFresh.Model
{
    /// <summary>
    /// An autostart entry as the lists show it: the entry, its recommendation (null when there is none
    /// or it is ignored) and the icon of its program.
    /// </summary>
    public class RecommendedAutostart
    {
        public RecommendedAutostart(IAutostartEntry autostartItem, Recommendation recommendation, ImageSource image)
        {
            AutostartItem = autostartItem;
            Recommendation = recommendation;
            Image = image;
        }

        public IAutostartEntry AutostartItem { get; }

        public Recommendation Recommendation { get; }

        public ImageSource Image { get; }

        /// <summary>
        /// Whether the entry starts with Windows.
        /// </summary>
        public bool IsActive => AutostartItem.Status == Status.Activated;
    }
}
