/*
 * Code-behind for a live tile whose click handler switches the main window to the Autorun view. It
 * reaches the view model by walking up to the hosting window.
 */
namespace PCFresh.View.Controls.LiveTiles
{
    using System.Windows;
    using System.Windows.Controls;
    using AbCommons.Helper;
    using PCFresh.Model.Enums;
    using PCFresh.ViewModel.ViewModels;

    /// <summary>
    /// Interaktionslogik für AutostartLiveTile.xaml
    /// </summary>
    public partial class AutostartLiveTile : UserControl
    {
        public AutostartLiveTile()
        {
            this.InitializeComponent();
        }

        private void GotoDestination(object sender, RoutedEventArgs e)
        {
            // The casts that follow need this control to sit inside a MainWindow whose DataContext
            // is a MainViewModel. Otherwise an InvalidCastException is thrown.
            var window = ViewHelper.FindVisualParent<Window>(this);
            var destination = PcfView.Autorun;
            ((MainViewModel)((Windows.MainWindow)window).DataContext).InvokeViewChanged(destination, false, null);
        }
    }
}
