/*
 * Switches the autorun page's filter back to All whenever its search box gains or loses focus, and
 * hands navigation to the autorun-create view to the hosting main window's view model.
 */
using AbAutostartManager;
using AbCommons.Helper;
using PCFresh.Model;
using PCFresh.Model.Enums;
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;

namespace PCFresh.View.Views
{
    public partial class AutorunView
    {
        #region [Constructor]

        public AutorunView() =>
            this.InitializeComponent();

        #endregion

        #region [Private methods]

        /// <summary>
        /// IsChecked is a nullable bool, so only an explicit false triggers the reset. A null
        /// (indeterminate) state is left untouched, and an already checked button is not set again.
        /// </summary>
        private void SearchBox_LostFocus(object sender, System.Windows.RoutedEventArgs eventArgs)
        {
            if (this.AllFilterRadioButton.IsChecked == false)
            {
                this.AllFilterRadioButton.IsChecked = true;
            }
        }

        /// <summary>
        /// Same rule as SearchBox_LostFocus: any call forces the All filter.
        /// </summary>
        private void SearchBox_GotFocus(object sender, System.Windows.RoutedEventArgs eventArgs)
        {
            if (this.AllFilterRadioButton.IsChecked == false)
            {
                this.AllFilterRadioButton.IsChecked = true;
            }
        }
        
        /// <summary>
        /// This looks up the enclosing MainWindow in the visual tree and casts its DataContext to
        /// MainViewModel, so the view must be hosted in that window. It then switches to
        /// PcfView.AutorunCreate.
        /// </summary>
        private void GotoDestination(object sender, System.Windows.RoutedEventArgs e) =>
            ((MainViewModel) this.FindVisualParent<MainWindow>().DataContext).InvokeViewChanged(PcfView.AutorunCreate);

        #endregion
    }
}
