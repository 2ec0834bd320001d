/*
 * A registration window that takes both view models from PrinoTiaVMContainer in its constructor.
 * It binds to the window view model and closes itself on the registration view model's close
 * event. When the window closes, it only calls Close on the window view model.
 */
using PrinoTia.ViewModel.Interfaces;
using System;
using System.Windows;

namespace PrinoTia.View.Windows.MelvaLio
{
    /// <summary>
    /// Interaction logic for RegistrationWindow.xaml
    /// </summary>
    public partial class BrameVelWindow : Window
    {
        private IRegistrationViewModel _registrationViewModel;
        private IRegistrationWindowViewModel _registrationWindowViewModel;

        public BrameVelWindow()
        {
            InitializeComponent();

            // Requires a prior Compose; otherwise both lookups return null.
            _registrationWindowViewModel = PrinoTiaVMContainer.Get<IRegistrationWindowViewModel>();
            DataContext = _registrationWindowViewModel;
            _registrationViewModel = PrinoTiaVMContainer.Get<IRegistrationViewModel>();
            _registrationViewModel.CloseRegistrationWindowHandler += _registrationViewModel_CloseRegistrationWindowHandler;
        }

        private void _registrationViewModel_CloseRegistrationWindowHandler(object sender, Model.Registration.Enums.RegistrationStatus e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            _registrationWindowViewModel?.Close();
        }
    }
}
