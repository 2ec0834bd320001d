/*
 * Page code-behind whose routed event handler tells the main window's view model to switch to the
 * MiniTools view.
 */
using PCFresh.Model.Enums;
using PCFresh.ViewModel.ViewModels;
using System.Windows;
using System.Windows.Controls;
using AbCommons.Helper;
using PCFresh.View.Windows;

namespace PCFresh.View.Views
{
    public partial class SystemInformationView : PageBase
    {
        public SystemInformationView()
        {
            InitializeComponent();
        }

        private void GotoDestination(object sender, RoutedEventArgs e)
        {
            var window = ViewHelper.FindVisualParent<Window>(this);
            PcfView view = PcfView.MiniTools;

            ((MainViewModel)((MainWindow)window).DataContext).InvokeViewChanged(view, false, null);
        }
    }
}
