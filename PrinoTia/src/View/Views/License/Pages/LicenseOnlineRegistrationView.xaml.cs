using PrinoTia.ViewModel.Interfaces.Pages;
using System.Windows.Controls;

namespace PrinoTia.View.Views.License.Pages
{
    /// <summary>
    /// Interaction logic for LicenseOnlineRegistrationView.xaml
    /// </summary>
    public partial class LicenseOnlineRegistrationView : UserControl
    {
        /// <summary>
        /// Shown while its view model says so; null before Compose.
        /// </summary>
        public LicenseOnlineRegistrationView()
        {
            InitializeComponent();

            DataContext = PrinoTiaVMContainer.Get<IOnlineRegistrationViewModel>();
        }
    }
}
