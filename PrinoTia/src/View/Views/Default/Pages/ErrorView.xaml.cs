using PrinoTia.ViewModel.Interfaces.Pages;
using System.Windows.Controls;

namespace PrinoTia.View.Views.Default.Pages
{
    /// <summary>
    /// Interaction logic for ErrorView.xaml
    /// </summary>
    public partial class ErrorView : UserControl
    {
        /// <summary>
        /// Shown while its view model says so; null before Compose.
        /// </summary>
        public ErrorView()
        {
            InitializeComponent();

            DataContext = PrinoTiaVMContainer.Get<IErrorViewModel>();
        }
    }
}
