/*
 * Displays the PowerNow page bound to the single App.PowerNowViewModel, so every instance of this
 * view shares that one view model.
 */
using PCFresh.ViewModel.ViewModels.Controls;
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interaction logic for PowerNowView.xaml
    /// </summary>
    public partial class PowerNowView
    {
        #region Constructor

        public PowerNowView()
        {
            // DataContext is assigned before InitializeComponent, so the XAML bindings find it
            // already in place as they are created.
            this.DataContext = App.PowerNowViewModel;
            this.InitializeComponent();
        }

        #endregion
    }
}
