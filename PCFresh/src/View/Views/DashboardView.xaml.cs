using PCFresh.ViewModel.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interaktionslogik für DashboardView.xaml
    /// </summary>
    public partial class DashboardView
    {
        #region Constructor

        public DashboardView()
        {
            this.InitializeComponent();

            // The tile's visibility is set only here. A later change to App.IsLanvenexOnline neither
            // shows nor hides it.
            if (App.IsLanvenexOnline)
            {
                this.PowerNowLiveTile.Visibility = Visibility.Visible;
            }
        }

        #endregion
    }
}
