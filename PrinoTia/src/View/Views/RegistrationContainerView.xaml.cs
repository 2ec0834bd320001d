using PrinoTia.ViewModel.Interfaces;
using PrinoTia.ViewModel.ViewModels.Default;
using System.Windows.Controls;

namespace PrinoTia.View.Views
{
    /// <summary>
    /// Interaction logic for RegistrationContainerView.xaml
    /// </summary>
    public partial class RegistrationContainerView : UserControl
    {
        public RegistrationContainerView()
        {
            InitializeComponent();

            // The DataContext starts as the current instance, which is null if nothing is
            // registered yet; the callback below replaces it whenever a new one is added.
            DataContext = PrinoTiaVMContainer.Get<IRegistrationViewModel>();
            // Receivers match by declaring type and method name, so a later instance of this view
            // replaces the earlier one's callback.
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
