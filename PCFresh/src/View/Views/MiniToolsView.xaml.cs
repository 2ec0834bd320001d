/*
 * Loads the mini tools page layout from its XAML and adds nothing else in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interaction logic for MiniToolsView.xaml
    /// </summary>
    public partial class MiniToolsView
    {
        #region [Constructor]

        public MiniToolsView() =>
            this.InitializeComponent();
       
        #endregion
    }
}
