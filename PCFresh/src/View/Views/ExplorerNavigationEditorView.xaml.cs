/*
 * Loads the explorer navigation editor page from XAML and offers one handler that sends the main
 * window back to the mini tools view.
 */
using AbCommons.Helper;
using PCFresh.Model.Enums;
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;
using System.Windows;

namespace PCFresh.View.Views
{
    /// <summary>
    /// The view of the explorer navigation editor.
    /// </summary>
    public partial class ExplorerNavigationEditorView
    {
        #region Constructor

        public ExplorerNavigationEditorView() =>
            this.InitializeComponent();

        #endregion
        #region Private methods

        /// <summary>
        /// Finds the hosting MainWindow, treats its DataContext as the MainViewModel, and asks it
        /// to show PcfView.MiniTools.
        /// </summary>
        private void GotoDestination(object sender, RoutedEventArgs e) =>
            ((MainViewModel)this.FindVisualParent<MainWindow>().DataContext).InvokeViewChanged(PcfView.MiniTools);

        #endregion
    }
}
