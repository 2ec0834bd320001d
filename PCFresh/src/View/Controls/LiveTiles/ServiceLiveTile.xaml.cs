/*
 * Code-behind for a live tile whose click handler switches the main window to the Services view.
 * It reaches the view model by walking up to the hosting window.
 */
namespace PCFresh.View.Controls.LiveTiles
{
    using System.Windows;
    using System.Windows.Controls;
    using AbCommons.Helper;
    using PCFresh.Model.Enums;
    using PCFresh.ViewModel.ViewModels;

    /// <summary>
    /// Interaktionslogik für ServiceLiveTile.xaml
    /// </summary>
    public partial class ServiceLiveTile : UserControl
    {
        public ServiceLiveTile()
        {
            this.InitializeComponent();
        }

        private void GotoDestination(object sender, RoutedEventArgs e)
        {
            // The casts below need the nearest Window ancestor to be a MainWindow whose
            // DataContext is a MainViewModel. Otherwise they throw.
            var window = ViewHelper.FindVisualParent<Window>(this);
            var destination = PcfView.Services;
            ((MainViewModel)((Windows.MainWindow)window).DataContext).InvokeViewChanged(destination, false, null);
        }
    }
}
