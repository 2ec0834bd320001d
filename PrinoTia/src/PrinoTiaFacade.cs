/*
 * Drives application registration through static state that every call shares. Compose runs once
 * under a lock. It builds the remote and local registration services and the registration manager,
 * then creates the view models and puts them in PrinoTiaVMContainer. The window classes read their
 * view models from that container in their constructors, so Compose must finish before
 * StartRegistration creates a window. StartRegistration first tries to register silently and shows
 * a modal window only when that fails. The remaining queries pass straight through to the
 * registration manager.
 */
using AbCommons.Helper;
using AbCommons.Models;
using AbLanguage;
using AbLog.Commons.Interfaces;
using PrinoTia.Model.Enums;
using PrinoTia.Model.Interfaces;
using PrinoTia.Model.Providers;
using PrinoTia.Model.Providers.Interfaces;
using PrinoTia.Model.Registration;
using PrinoTia.Model.Registration.Enums;
using PrinoTia.Model.Registration.Local;
using PrinoTia.Model.Registration.Remote;
using PrinoTia.View.Factories;
using PrinoTia.View.Windows;
using PrinoTia.ViewModel.Factories;
using PrinoTia.ViewModel.Interfaces;
using PrinoTia.ViewModel.Interfaces.Pages;
using PrinoTia.ViewModel.Mediator;
using PrinoTia.ViewModel.Mediator.Interfaces;
using PrinoTia.ViewModel.ViewModels.Default.Pages;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace PrinoTia
{
    public static class PrinoTiaFacade
    {
        private static readonly string _registrationToken = "YOUR_REGISTRATION_TOKEN";
        private static readonly string _remoteRegistrationHost = "https://datahub.example/v1";
        private static readonly string _remoteLicenseHost = "https://lm.example/v1";
        private static readonly string _licenseToken = "YOUR_LICENSE_TOKEN";

        /// <summary>
        /// Folder for local registration data. It is the company's local application data path
        /// unless Compose receives an explicit path.
        /// </summary>
        private static string _localAppDataPath;
        private static PrinoTiaTypeEnum _registrationType;
        // A Window, typed object so that the facade also loads where WPF is missing (Mono).
        private static object _registrationWindow;
        private static CultureInfo _cultureInfo;
        private static AppInformation _appInformation;
        private static CancellationToken _cancellationToken;
        private static CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Never reset in this class, so once Compose succeeds, every later Compose call is a no-op
        /// for the rest of the process.
        /// </summary>
        private static bool _isComposed = false;
        private static readonly object _lockObject = new object();
        
        // Logging
        private static IAbLog _logger;

        // Mediator
        private static IMediator _mediator;

        private static IRegistrationManager _registrationManager;

        // View Models
        private static IErrorViewModel _errorViewModel;
        private static ISuccessViewModel _successViewModel;
        private static IUnlockKeyViewModel _unlockKeyViewModel;
        private static IRegistrationViewModel _registrationViewModel;
        private static IUnlockKeyValidationProvider _unlockKeyValidationProvider;
        private static IOnlineRegistrationViewModel _onlineRegistrationViewModel;
        private static IRegistrationWindowViewModel _registrationWindowViewModel;
        private static IWaitingForActivationViewModel _waitingForActivationViewModel;
        private static IInitializingRegistrationViewModel _initializingRegistrationViewModel;
        private static Language _language;
        private static RemoteLicenseService _remoteLicenseService;
        private static RemoteRegistrationService _remoteRegistrationService;

        private static object Obj
        {
            get
            {
                return _lockObject;
            }
        }

        public static bool IsComposed => _isComposed;

        /// <summary>
        /// Only the first call has any effect; later calls return at once and keep the original
        /// arguments, even when different ones are passed.
        /// </summary>
        public static void Compose(
            AppInformation appInformation,
            CultureInfo cultureInfo,
            IAbLog logger,
            PrinoTiaTypeEnum registrationType,
            Language language,
            string localRegistrationPath = ""
            )
        {
            lock (Obj)
            {
                if (_isComposed)
                {
                    return;
                }

                _logger = logger;
                _language = language;
                _appInformation = appInformation;
                _cultureInfo = cultureInfo;
                _registrationType = registrationType;

                // A single mediator is created before any view model and handed to all of them, so
                // they share one channel.
                _mediator = new Mediator();

                // Only used for test purposes
                if (string.IsNullOrWhiteSpace(localRegistrationPath))
                {
                    // An empty or whitespace-only argument, including the default, falls back to
                    // the company path built from appInformation.CompanyName.
                    _localAppDataPath = ApplicationPathHelper.GetCompanyLocalAppDataPath(appInformation.CompanyName);
                }
                else
                {
                    _localAppDataPath = localRegistrationPath;
                }

                _unlockKeyValidationProvider = new UnlockKeyValidationProvider();
                // Both hosts pass through ServerHost, so one environment variable redirects the
                // license and registration services together.
                _remoteLicenseService = new RemoteLicenseService(new RemoteLicenseEndpoint(ServerHost(_remoteLicenseHost), _licenseToken));
                _remoteRegistrationService = new RemoteRegistrationService(new RemoteRegistrationEndpoint(ServerHost(_remoteRegistrationHost), _registrationToken));

                // Create RegistrationManager
                _registrationManager = new RegistrationManager(
                    _remoteLicenseService, 
                    _remoteRegistrationService, 
                    new LocalRegistrationService(new LocalRegistrationEndpoint(_localAppDataPath), new RegistrationTimeProvider()), 
                    new EmailValidationProvider(_logger), 
                    new TrialCalculationProvider(new RegistrationTimeProvider()), 
                    _logger
                );

                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationToken = _cancellationTokenSource.Token;

                // Must come after the manager and mediator exist, because the view models take
                // both in their constructors and the contact URL reads the user from the manager.
                ComposeViewModels();

                // Set last, so IsComposed reports true only after the container holds every view
                // model.
                _isComposed = true;
            }
        }

        /// <summary>
        /// The environment variable PRINOTIA_SERVER (e.g. http://127.0.0.1:5000) points both servers at another
        /// host, such as the local stand-in; unset, the hosts stay as written.
        /// </summary>
        private static string ServerHost(string host)
        {
            var server = Environment.GetEnvironmentVariable("PRINOTIA_SERVER");
            return string.IsNullOrWhiteSpace(server) ? host : server;
        }

        /// <summary>
        /// Each Add call infers T from the field's declared interface type, so views must look up,
        /// for example, IRegistrationViewModel and not the concrete class.
        /// </summary>
        private static void ComposeViewModels()
        {
            // The container is cleared before adding because Add uses Dictionary.Add, which throws
            // on a key that is already present.
            CreateViewModelInstances();

            // Add ViewModels to container
            PrinoTiaVMContainer.Clear();
            PrinoTiaVMContainer.Add(_errorViewModel);
            PrinoTiaVMContainer.Add(_successViewModel);
            PrinoTiaVMContainer.Add(_unlockKeyViewModel);
            PrinoTiaVMContainer.Add(_registrationViewModel);
            PrinoTiaVMContainer.Add(_onlineRegistrationViewModel);
            PrinoTiaVMContainer.Add(_registrationWindowViewModel);
            PrinoTiaVMContainer.Add(_waitingForActivationViewModel);
            PrinoTiaVMContainer.Add(_initializingRegistrationViewModel);
        }

        private static void CreateViewModelInstances()
        {
            // Computed once and shared by the error, unlock key and waiting view models;
            // GetUserEmail already works here because _registrationManager was assigned earlier in
            // Compose.
            var contactUrl = ApplicationContactHelper.GetContactUrl(ApplicationContactHelper.Dialog.UnregisteredRegistrationWindow, _appInformation, GetUserEmail());

            // Create Instances of those ViewModels
            _errorViewModel = new ErrorViewModel(_logger, _mediator, contactUrl);
            _successViewModel = new SuccessViewModel(_mediator);
            _unlockKeyViewModel = new UnlockKeyViewModel(_unlockKeyValidationProvider, _mediator, _logger, _registrationManager, _appInformation, _cultureInfo, _language, contactUrl);
            _registrationViewModel = RegistrationViewModelFactory.GetNewRegistrationViewModel(_registrationType, _appInformation, _logger, _mediator, _registrationManager);
            // The facade's own close handler; the window classes add their own handlers to the
            // same event.
            _registrationViewModel.CloseRegistrationWindowHandler += CloseRegistrationWindowHandler;
            _registrationWindowViewModel = RegistrationWindowFactory.GetNewRegistrationWindowViewModel(_registrationType, _mediator);
            _onlineRegistrationViewModel = RegistrationViewModelFactory.GetNewOnlineRegistrationViewModel(_registrationType, _registrationManager, new EmailValidationProvider(_logger), _mediator, _logger, _appInformation, _cultureInfo, _language);
            _waitingForActivationViewModel = new WaitingForActivationViewModel(_logger, _mediator, _registrationManager, _remoteRegistrationService, contactUrl, _appInformation, _cultureInfo);
            _initializingRegistrationViewModel = new InitializingRegistrationViewModel();
        }

        /// <summary>
        /// Casts to Window only inside the handler, keeping the field typed as object.
        /// </summary>
        private static void CloseRegistrationWindowHandler(object sender, RegistrationStatus e)
        {
            if (_registrationWindow != null)
            {
                ((Window)_registrationWindow).Close();
            }
        }

        /// <summary>
        /// Starts the registration using a dedicated window.
        /// </summary>
        public static async Task<RegistrationStatus> StartRegistration()
        {
            var registrationStatus = RegistrationStatus.Unknown;

            if (!_isComposed)
            {
                throw new InvalidOperationException("Call Compose() before StartRegistration()");
            }
            
            // Create registration window based on registration type
            var registrationWindow = RegistrationWindowFactory.GetNewRegistrationWindowInstance(_registrationType);
            // Stored before Register runs, so a close event raised during registration can reach
            // this window.
            _registrationWindow = registrationWindow;
            registrationWindow.Title = _appInformation?.Title;

            // When the silent attempt returns Registered, the window is never shown and that
            // status is returned directly.
            registrationStatus = await _registrationViewModel.Register(_cultureInfo);
            
            if (registrationStatus != RegistrationStatus.Registered)
            {
                // ShowDialog blocks until the window closes, after which the status is read again
                // to capture what the user did in the window.
                registrationWindow.ShowDialog();

                registrationStatus = await _registrationViewModel.GetRegistrationStatus(_cultureInfo);
            }

            return registrationStatus;
        }

        /// <summary>
        /// Starts the registration using a dedicated window.
        /// Returns TRUE if the application was registered successfully.
        /// </summary>
        public static async Task<bool> StartRegistrationBoolean()
        {
            var registrationStatus = await StartRegistration();

            return registrationStatus == RegistrationStatus.Registered;
        }

        /// <summary>
        /// Starts the registration without a dedicated window.
        /// </summary>
        public static void StartRegistrationWithoutWindow()
        {
            if (!_isComposed)
            {
                throw new InvalidOperationException("Call Compose() before StartRegistrationWithoutWindow()");
            }

            // Returns without waiting for the registration task to finish, and its result is not
            // read here.
            _registrationViewModel.Register(_cultureInfo);
        }

        /// <summary>
        /// Returns the number days the trial is still valid.
        /// </summary>
        /// <param name="days"></param>
        public static int TrialDaysLeft(int days = 30)
        {
            // The days value, 30 by default, is passed on unchanged to the manager, which computes
            // the remaining days.
            return _registrationManager.GetDaysUntilTrialExpires(_appInformation, days);
        }

        /// <summary>
        /// Returns the amount of days until the license expires.
        /// </summary>
        public static int GetDaysUntilLicenseExpires()
        {
            return _registrationManager.GetDaysUntilLicenseExpires(_appInformation);
        }

        /// <summary>
        /// Returns the current user id from the RegistrationManager.
        /// </summary>
        public static string GetUserId()
        {
            // Returns null before Compose has run, and an empty string when Compose has run but no
            // user is stored, so callers can tell the two cases apart.
            if (_registrationManager == null)
            {
                return null;
            }

            var user = _registrationManager.GetUser();
            return user != null ? user.AbUserId : string.Empty;
        }

        /// <summary>
        /// Returns the current user's email from the RegistrationManager.
        /// </summary>
        public static string GetUserEmail()
        {
            // Same null and empty-string rules as GetUserId; during Compose this method supplies
            // the email used for the contact URL.
            if (_registrationManager == null)
            {
                return null;
            }

            var user = _registrationManager.GetUser();
            return user != null ? user.Email : string.Empty;
        }

    }
}
