using PrinoTia.ViewModel.Interfaces.Pages;
using System.Windows.Controls;

namespace PrinoTia.View.Views.Default.Pages
{
    /// <summary>
    /// Interaction logic for OnlineRegistrationView.xaml
    /// </summary>
    public partial class OnlineRegistrationView : UserControl
    {
        /// <summary>
        /// Shown while its view model says so; null before Compose.
        /// </summary>
        public OnlineRegistrationView()
        {
            InitializeComponent();

            DataContext = PrinoTiaVMContainer.Get<IOnlineRegistrationViewModel>();
        }
    }
}
