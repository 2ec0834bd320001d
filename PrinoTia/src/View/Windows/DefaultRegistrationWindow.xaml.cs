/*
 * A registration window that binds to the shared window view model and closes itself when the
 * registration view model raises its close event. On closing it removes that subscription and
 * calls Close on the window view model. Both view models come from PrinoTiaVMContainer, so Compose
 * must have run before this window is built.
 */
using PrinoTia.ViewModel.Interfaces;
using PrinoTia.ViewModel.ViewModels.Default;
using System.Windows;

namespace PrinoTia.View.Windows
{
    /// <summary>
    /// Interaction logic for RegistrationWindow.xaml
    /// </summary>
    public partial class DefaultRegistrationWindow : Window
    {
        private IRegistrationWindowViewModel _registrationWindowViewModel;
        private IRegistrationViewModel _registrationViewModel;

        public DefaultRegistrationWindow()
        {
            InitializeComponent();

            _registrationWindowViewModel = PrinoTiaVMContainer.Get<IRegistrationWindowViewModel>();
            DataContext = _registrationWindowViewModel;
            // Before Compose, Get returns null and the subscription that follows throws a
            // NullReferenceException.
            _registrationViewModel = PrinoTiaVMContainer.Get<IRegistrationViewModel>();
            // This handler joins the facade's own close handler on the shared view model until the
            // window is closed.
            _registrationViewModel.CloseRegistrationWindowHandler += _registrationViewModel_CloseRegistrationWindowHandler;
        }

        private void _registrationViewModel_CloseRegistrationWindowHandler(object sender, Model.Registration.Enums.RegistrationStatus e)
        {
            Close();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            // Removing the handler stops the shared view model from holding this closed window.
            _registrationViewModel.CloseRegistrationWindowHandler -= _registrationViewModel_CloseRegistrationWindowHandler;
            _registrationWindowViewModel?.Close();
        }
    }
}
