using PrinoTia.ViewModel.Interfaces.Pages;
using System.Windows.Controls;

namespace PrinoTia.View.Views.Default.Pages
{
    /// <summary>
    /// Interaction logic for UnlockKeyView.xaml
    /// </summary>
    public partial class UnlockKeyView : UserControl
    {
        /// <summary>
        /// Shown while its view model says so; null before Compose.
        /// </summary>
        public UnlockKeyView()
        {
            InitializeComponent();

            DataContext = PrinoTiaVMContainer.Get<IUnlockKeyViewModel>();
        }
    }
}
