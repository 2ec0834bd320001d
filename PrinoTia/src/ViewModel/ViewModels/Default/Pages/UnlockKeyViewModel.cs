/*
 * Checks the name and key through the validation provider. When they match, it records an offline
 * registration with the registration manager and then switches to the success page. A mismatch
 * keeps the page shown with an error text. The back command returns to the e-mail registration
 * page.
 */
using System.Globalization;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.Models;
using AbLanguage;
using AbLog.Commons.Interfaces;
using PrinoTia.Model.Interfaces;
using PrinoTia.Model.Providers.Interfaces;
using PrinoTia.ViewModel.Enums;
using PrinoTia.ViewModel.Interfaces.Pages;
using PrinoTia.ViewModel.Mediator.Interfaces;

namespace PrinoTia.ViewModel.ViewModels.Default.Pages
{
    /// <summary>
    /// Offline activation: a key that fits the name activates the program locally and shows the success page.
    /// </summary>
    public class UnlockKeyViewModel : PageViewModel, IUnlockKeyViewModel
    {
        private readonly IUnlockKeyValidationProvider _unlockKeyValidationProvider;
        private readonly IMediator _mediator;
        private readonly IAbLog _logger;
        private readonly IRegistrationManager _registrationManager;
        private readonly AppInformation _appInformation;
        private string _name;
        private string _unlockKey;
        private string _errorMessage;

        public UnlockKeyViewModel(IUnlockKeyValidationProvider unlockKeyValidationProvider, IMediator mediator, IAbLog logger, IRegistrationManager registrationManager,
            AppInformation appInformation, CultureInfo cultureInfo, Language language, string contactUrl)
        {
            _unlockKeyValidationProvider = unlockKeyValidationProvider;
            _mediator = mediator;
            _logger = logger;
            _registrationManager = registrationManager;
            _appInformation = appInformation;
            // Stored for the view to bind to; no method of this class reads it.
            ContactUrl = contactUrl;
            UnlockCommand = new RelayCommand(_ => Unlock());
            BackCommand = new RelayCommand(_ => mediator.Send(MediatorMessage.ShowPage, RegistrationPage.OnlineRegistration));
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string UnlockKey
        {
            get => _unlockKey;
            set => SetProperty(ref _unlockKey, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            private set => SetProperty(ref _errorMessage, value);
        }

        public string ContactUrl { get; }

        public ICommand UnlockCommand { get; }

        public ICommand BackCommand { get; }

        /// <summary>
        /// Runs synchronously on the command's thread; Name and UnlockKey are passed as typed,
        /// without trimming.
        /// </summary>
        private void Unlock()
        {
            if (!_unlockKeyValidationProvider.ValidateUnlockKey(Name, UnlockKey))
            {
                ErrorMessage = "The unlock key does not fit the name.";
                return;
            }

            // Cleared before the switch, so coming back to this page later does not show an old
            // error.
            ErrorMessage = string.Empty;
            // Because the registration is recorded before ShowPage is sent, GetRegistrationStatus
            // already reports Registered once the success page is up.
            _registrationManager.RegisterProgramOffline(_appInformation);
            _logger?.Info("Program unlocked by key.");
            _mediator.Send(MediatorMessage.ShowPage, RegistrationPage.Success);
        }
    }
}
