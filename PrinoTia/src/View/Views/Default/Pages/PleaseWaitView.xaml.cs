using PrinoTia.ViewModel.Interfaces.Pages;
using System.Windows.Controls;

namespace PrinoTia.View.Views.Default.Pages
{
    /// <summary>
    /// Interaction logic for PleaseWaitView.xaml
    /// </summary>
    public partial class PleaseWaitView : UserControl
    {
        /// <summary>
        /// Shown while its view model says so; null before Compose.
        /// </summary>
        public PleaseWaitView()
        {
            InitializeComponent();

            DataContext = PrinoTiaVMContainer.Get<IInitializingRegistrationViewModel>();
        }
    }
}
