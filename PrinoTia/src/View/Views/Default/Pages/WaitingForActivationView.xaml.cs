using PrinoTia.ViewModel.Interfaces.Pages;
using System.Windows.Controls;

namespace PrinoTia.View.Views.Default.Pages
{
    /// <summary>
    /// Interaction logic for WaitingForActivationView.xaml
    /// </summary>
    public partial class WaitingForActivationView : UserControl
    {
        /// <summary>
        /// Shown while its view model says so; null before Compose.
        /// </summary>
        public WaitingForActivationView()
        {
            InitializeComponent();

            DataContext = PrinoTiaVMContainer.Get<IWaitingForActivationViewModel>();
        }
    }
}
