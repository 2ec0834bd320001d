using PrinoTia.ViewModel.Interfaces;
using PrinoTia.ViewModel.ViewModels.Default;
using System.Windows.Controls;

namespace PrinoTia.View.Views
{
    /// <summary>
    /// Interaction logic for LicenseRegistrationContainerView.xaml
    /// </summary>
    public partial class LicenseRegistrationContainerView : UserControl
    {
        public LicenseRegistrationContainerView()
        {
            InitializeComponent();

            // Starts from the current instance, or null before Compose; later Adds replace it
            // through the callback below.
            DataContext = PrinoTiaVMContainer.Get<IRegistrationViewModel>();
            // A later instance of this view replaces the earlier one's callback, because they
            // share the same type and method name.
            PrinoTiaVMContainer.RegisterForChanges<IRegistrationViewModel>(ViewModelChanged);
        }

        private void ViewModelChanged(ViewModelEventEnum change, object viewModel)
        {
            switch (change)
            {
                case ViewModelEventEnum.Added:
                    DataContext = viewModel;
                    break;
                case ViewModelEventEnum.Removed:
                    break;
            }
        }
    }
}
