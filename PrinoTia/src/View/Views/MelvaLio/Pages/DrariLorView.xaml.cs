using PrinoTia.ViewModel.Interfaces.Pages;
using System.Windows.Controls;

namespace PrinoTia.View.Views.MelvaLio.Pages
{
    /// <summary>
    /// Interaction logic for DrariLorView.xaml
    /// </summary>
    public partial class DrariLorView : UserControl
    {
        /// <summary>
        /// Shown while its view model says so; null before Compose.
        /// </summary>
        public DrariLorView()
        {
            InitializeComponent();

            DataContext = PrinoTiaVMContainer.Get<IOnlineRegistrationViewModel>();
        }
    }
}
