/*
 * Loads the disk space consumption page from its XAML markup and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interaction logic for DiskSpaceConsumptionView.xaml
    /// </summary>
    public partial class DiskSpaceConsumptionView
    {
        #region Constructor
        public DiskSpaceConsumptionView()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
