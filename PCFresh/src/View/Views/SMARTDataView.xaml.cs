/*
 * Shows SMART data for a single disk drive. The constructor wraps the given DiskDrive in a fresh
 * SMARTdataViewModel, and a handler returns the main window to the system information view.
 */
using System.Windows;
using System.Windows.Controls;
using AbCommons.Helper;
using TelriTec.Models.Hardware;
using PCFresh.Model.Enums;
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;
using PCFresh.ViewModel.ViewModels.Controls.SystemInformationViewModel;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interactive SMARTDataView.
    /// </summary>
    public partial class SMARTDataView
    {
        #region Constructor

        public SMARTDataView(DiskDrive drive)
        {
            // Each view gets its own view model for the passed drive, so nothing is shared between
            // two SMART pages.
            this.DataContext = new SMARTdataViewModel(drive);
            this.InitializeComponent();
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Goes back through the hosting MainWindow's MainViewModel to PcfView.SystemInformation.
        /// </summary>
        private void GotoDestination(object sender, RoutedEventArgs e) =>
            ((MainViewModel) this.FindVisualParent<MainWindow>().DataContext).InvokeViewChanged(PcfView.SystemInformation);

        #endregion
    }
}
