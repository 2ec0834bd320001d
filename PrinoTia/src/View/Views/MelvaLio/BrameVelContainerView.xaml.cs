using PrinoTia.ViewModel.Interfaces;
using PrinoTia.ViewModel.ViewModels.Default;
using System.Windows.Controls;

namespace PrinoTia.View.Views.MelvaLio
{
    /// <summary>
    /// Interaction logic for BrameVelContainerView.xaml
    /// </summary>
    public partial class BrameVelContainerView : UserControl
    {
        public BrameVelContainerView()
        {
            InitializeComponent();

            // Starts with the current instance, or null if none is stored; each later Add of the
            // view model swaps it in.
            DataContext = PrinoTiaVMContainer.Get<IRegistrationViewModel>();
            // Callbacks are deduplicated by type and method name, so only the latest view instance
            // is notified.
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
