/*
 * Validates the typed address, then shows the "please wait" page, puts the trimmed address on the
 * registration manager's user and registers online. The returned status picks the next page
 * through the mediator. An invalid address is reported on this page; a failed request goes through
 * ShowError, which the error view model turns into the error page. A second command switches to
 * the unlock-key page.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.Models;
using AbLanguage;
using AbLog.Commons.Interfaces;
using PrinoTia.Model.Interfaces;
using PrinoTia.Model.Providers.Interfaces;
using PrinoTia.Model.Registration.Enums;
using PrinoTia.ViewModel.Enums;
using PrinoTia.ViewModel.Interfaces.Pages;
using PrinoTia.ViewModel.Mediator.Interfaces;

namespace PrinoTia.ViewModel.ViewModels.Default.Pages
{
    /// <summary>
    /// Online registration by e-mail: a valid address is stored and gets an activation link; then the page waiting
    /// for the activation is shown.
    /// </summary>
    public class OnlineRegistrationViewModel : PageViewModel, IOnlineRegistrationViewModel
    {
        private readonly IRegistrationManager _registrationManager;
        private readonly IEmailValidationProvider _emailValidationProvider;
        private readonly IMediator _mediator;
        private readonly IAbLog _logger;
        private readonly AppInformation _appInformation;
        private readonly CultureInfo _cultureInfo;
        private string _email;
        private string _errorMessage;

        public OnlineRegistrationViewModel(IRegistrationManager registrationManager, IEmailValidationProvider emailValidationProvider, IMediator mediator, IAbLog logger,
            AppInformation appInformation, CultureInfo cultureInfo, Language language)
        {
            _registrationManager = registrationManager;
            _emailValidationProvider = emailValidationProvider;
            _mediator = mediator;
            _logger = logger;
            _appInformation = appInformation;
            _cultureInfo = cultureInfo;
            RegisterCommand = new RelayCommand(_ => Register());
            ShowUnlockKeyCommand = new RelayCommand(_ => mediator.Send(MediatorMessage.ShowPage, RegistrationPage.UnlockKey));
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            private set => SetProperty(ref _errorMessage, value);
        }

        public ICommand RegisterCommand { get; }

        public ICommand ShowUnlockKeyCommand { get; }

        /// <summary>
        /// Runs from RegisterCommand as async void, so nothing awaits it and every failure after
        /// validation must be caught here. The request uses CancellationToken.None, so closing the
        /// window does not stop it.
        /// </summary>
        private async void Register()
        {
            // An invalid address only sets ErrorMessage; there is no page switch and no network
            // call.
            if (!_emailValidationProvider.IsEmailValid(Email?.Trim()))
            {
                ErrorMessage = "Please enter a valid e-mail address.";
                return;
            }

            ErrorMessage = string.Empty;
            // Shown before the request, so the user sees progress while the online call is
            // awaited.
            _mediator.Send(MediatorMessage.ShowPage, RegistrationPage.PleaseWait);
            try
            {
                var user = _registrationManager.GetUser();
                user.Email = Email.Trim();
                var status = await _registrationManager.RegisterProgramOnline(_appInformation, _cultureInfo, CancellationToken.None, user);
                // Unregistered leads to the error page, Registered to Success, and any other
                // status to WaitingForActivation.
                if (status == RegistrationStatus.Unregistered)
                {
                    _mediator.Send(MediatorMessage.ShowError, "The activation mail could not be sent.");
                    return;
                }

                _mediator.Send(MediatorMessage.ShowPage, status == RegistrationStatus.Registered ? RegistrationPage.Success : RegistrationPage.WaitingForActivation);
            }
            catch (Exception exception)
            {
                // The exception is logged in full, but the user sees only a general text on the
                // error page.
                _logger?.Error("Online registration failed", exception);
                _mediator.Send(MediatorMessage.ShowError, "The registration failed.");
            }
        }
    }
}
