/*
 * Code-behind for the drive information control. Its two button handlers switch the main window's
 * view and pass along the DiskDrive bound to the clicked button. Each handler finds the hosting
 * MainWindow and calls InvokeViewChanged on its MainViewModel.
 */
namespace PCFresh.View.Controls.SystemInformation
{
    using System.Windows;
    using System.Windows.Controls;
    using AbCommons.Helper;
    using TelriTec.Models.Hardware;
    using PCFresh.Model.Enums;
    using PCFresh.ViewModel.ViewModels;

    /// <summary>
    /// Interaktionslogik für DriveInformationControl.xaml
    /// </summary>
    public partial class DriveInformationControl : UserControl
    {
        public DriveInformationControl()
        {
            this.InitializeComponent();
        }

        private void GotoDestination(object sender, RoutedEventArgs e)
        {
            var window = ViewHelper.FindVisualParent<Window>(this);
            // This handler sends the view model to the Autorun view, passing the drive as extra
            // data.
            var view = PcfView.Autorun;
            // The direct cast needs the event sender to be a Button. The "as" yields null when the
            // button's DataContext is not a DiskDrive, and that null is passed on unchanged.
            var dataContext = ((Button)sender).DataContext as DiskDrive;
            ((MainViewModel)((Windows.MainWindow)window).DataContext).InvokeViewChanged(view, false, dataContext);
        }

        private void GoToSMARTdataView(object sender, RoutedEventArgs e)
        {
            var window = ViewHelper.FindVisualParent<Window>(this);
            // This handler targets the SMARTdata view, using the same window lookup and drive
            // hand-off as GotoDestination.
            var view = PcfView.SMARTdata;
            var dataContext = ((Button)sender).DataContext as DiskDrive;
            ((MainViewModel)((Windows.MainWindow)window).DataContext).InvokeViewChanged(view, false, dataContext);
        }
    }
}
