using PrinoTia.ViewModel.Interfaces;
using System;
using System.Windows;

namespace PrinoTia.View.Windows
{
    public partial class LicenseRegistrationWindow : Window, IDisposable
    {
        private readonly IRegistrationWindowViewModel _registrationWindowViewModel;
        private readonly IRegistrationViewModel _registrationViewModel;

        /// <summary>
        /// Compose must have run first; otherwise the view model is null and subscribing throws a
        /// NullReferenceException.
        /// </summary>
        public LicenseRegistrationWindow()
        {
            InitializeComponent();

            _registrationWindowViewModel = PrinoTiaVMContainer.Get<IRegistrationWindowViewModel>();
            DataContext = _registrationWindowViewModel;
            _registrationViewModel = PrinoTiaVMContainer.Get<IRegistrationViewModel>();
            // Closing the window or Dispose removes this subscription; until then the shared view
            // model keeps a reference to the window.
            _registrationViewModel.CloseRegistrationWindowHandler += CloseRegistrationWindowHandler;
        }

        /// <summary>
        /// Lets go of the shared view model's close event.
        /// </summary>
        public void Dispose()
        {
            _registrationViewModel.CloseRegistrationWindowHandler -= CloseRegistrationWindowHandler;
        }

        private void CloseRegistrationWindowHandler(object sender, Model.Registration.Enums.RegistrationStatus e)
        {
            Close();
        }

        /// <summary>
        /// The window view model is closed on every close path, including when the user closes the
        /// window.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Dispose();
            _registrationWindowViewModel?.Close();
        }
    }
}
