/*
 * Loads the open-with list page from XAML and adds a handler that navigates the main window back
 * to the mini tools view.
 */
using System.Windows;
using System.Windows.Controls;
using AbCommons.Helper;
using PCFresh.Model.Enums;
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;
using PCFresh.ViewModel.ViewModels.Controls;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interactive OpenWithListView.
    /// </summary>
    public partial class OpenWithListView
    {
        #region [Constructor]

        /// <summary>
        /// Intializes a new instance of the OpenWithListView class.
        /// </summary>
        public OpenWithListView() => 
            this.InitializeComponent();

        #endregion
        #region [Private methods]
        
        /// <summary>
        /// Climbs the visual tree to the MainWindow, casts its DataContext to MainViewModel, and
        /// calls InvokeViewChanged with PcfView.MiniTools.
        /// </summary>
        private void GotoDestination(object sender, RoutedEventArgs e) =>
            ((MainViewModel)this.FindVisualParent<MainWindow>().DataContext).InvokeViewChanged(PcfView.MiniTools);

        #endregion
    }
}
