/*
 * Loads the memory optimization page from XAML and provides a handler that returns the main window
 * to the mini tools view through its view model.
 */
using AbCommons.Helper;
using System.Windows;
using System.Windows.Controls;
using PCFresh.Model.Enums;
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interaction logic for MemoryOptimizationView.xaml
    /// </summary>
    public partial class MemoryOptimizationView
    {
        #region Constructor

        public MemoryOptimizationView()
        {
            this.InitializeComponent();
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Requires a MainWindow ancestor whose DataContext is a MainViewModel. The view switch to
        /// PcfView.MiniTools is done by that view model.
        /// </summary>
        private void GotoDestination(object sender, RoutedEventArgs e) =>
            ((MainViewModel)this.FindVisualParent<MainWindow>().DataContext).InvokeViewChanged(PcfView.MiniTools);

        #endregion
    }
}
