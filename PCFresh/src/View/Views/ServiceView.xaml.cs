/*
 * Resets the services page's filter radio buttons to All whenever its search box gains or loses
 * focus. Both handlers carry the same check.
 */
using AbCommons.Helper;
using TelriTec;
using TelriTec.Models.Software;
using PCFresh.Model;
using PCFresh.Model.Enums;
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interaktionslogik für ServiceView.xaml
    /// </summary>
    public partial class ServiceView
    {
        #region [Constructor]

        public ServiceView() =>
            this.InitializeComponent();

        #endregion

        #region [Private methods]

        /// <summary>
        /// Because IsChecked is a nullable bool, only an explicit false causes the reset. A null
        /// state is left alone, and an already selected All button is not set again, so no extra
        /// Checked event fires.
        /// </summary>
        private void SearchBox_LostFocus(object sender, RoutedEventArgs eventArgs)
        {
            if (this.AllFilterRadioButton.IsChecked == false)
            {
                this.AllFilterRadioButton.IsChecked = true;
            }
        }

        /// <summary>
        /// Identical to SearchBox_LostFocus; both events force the All filter.
        /// </summary>
        private void SearchBox_GotFocus(object sender, RoutedEventArgs eventArgs)
        {
            if (this.AllFilterRadioButton.IsChecked == false)
            {
                this.AllFilterRadioButton.IsChecked = true;
            }
        }

        #endregion
    }
}
