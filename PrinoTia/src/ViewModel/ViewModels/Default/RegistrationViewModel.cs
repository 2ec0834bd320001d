/*
 * Listens for ShowPage to set IsShown on all six page view models and for RegistrationFinished to
 * raise the close event. Register picks the first page: a program already registered closes the
 * window at once, and otherwise the online registration is tried only when a stored address
 * exists. _registrationStatus keeps the last known state for GetRegistrationStatus.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using AbCommons.Models;
using AbCommons.ViewModels;
using AbLog.Commons.Interfaces;
using PrinoTia.Model.Interfaces;
using PrinoTia.Model.Registration.Enums;
using PrinoTia.ViewModel.Enums;
using PrinoTia.ViewModel.Interfaces;
using PrinoTia.ViewModel.Interfaces.Pages;
using PrinoTia.ViewModel.Mediator.Interfaces;

namespace PrinoTia.ViewModel.ViewModels.Default
{
    /// <summary>
    /// Drives the registration: a registered program needs nothing; with a stored e-mail address an activation link
    /// is sent and the page waiting for the activation is shown; without one the online registration page. It shows
    /// the pages the view models ask for (one at a time) and closes the window when the registration is finished.
    /// </summary>
    public class RegistrationViewModel : BaseViewModel, IRegistrationViewModel
    {
        private readonly AppInformation _appInformation;
        private readonly IAbLog _logger;
        private readonly IMediator _mediator;
        private readonly IRegistrationManager _registrationManager;
        /// <summary>
        /// Changed by Register and by any request for the WaitingForActivation page.
        /// </summary>
        private RegistrationStatus _registrationStatus = RegistrationStatus.Unregistered;

        public RegistrationViewModel(AppInformation appInformation, IAbLog logger, IMediator mediator, IRegistrationManager registrationManager)
        {
            _appInformation = appInformation;
            _logger = logger;
            _mediator = mediator;
            _registrationManager = registrationManager;
            mediator.Register(MediatorMessage.ShowPage, ShowPage);
            // The parameter is cast to RegistrationStatus, so a sender must pass one, as
            // SuccessViewModel does.
            mediator.Register(MediatorMessage.RegistrationFinished, status => CloseRegistrationWindowHandler?.Invoke(this, (RegistrationStatus)status));
        }

        public event EventHandler<RegistrationStatus> CloseRegistrationWindowHandler;

        public async Task<RegistrationStatus> Register(CultureInfo cultureInfo)
        {
            // Shown before any check, so the window has a visible page while the manager is
            // queried.
            _mediator.Send(MediatorMessage.ShowPage, RegistrationPage.PleaseWait);
            try
            {
                if (_registrationManager.GotRegisteredAlready(_appInformation))
                {
                    _registrationStatus = RegistrationStatus.Registered;
                    // No page is requested here; the window closes with Registered.
                    CloseRegistrationWindowHandler?.Invoke(this, _registrationStatus);
                    return _registrationStatus;
                }

                // A missing or blank stored address skips the network call and leads to the e-mail
                // page.
                _registrationStatus = string.IsNullOrWhiteSpace(_registrationManager.GetUser()?.Email)
                    ? RegistrationStatus.Unregistered
                    : await _registrationManager.RegisterProgramOnline(_appInformation, cultureInfo, CancellationToken.None);
            }
            catch (Exception exception)
            {
                _logger?.Error("Registration failed", exception);
                // Any failure counts as Unregistered, so the user ends up on the e-mail page.
                _registrationStatus = RegistrationStatus.Unregistered;
            }

            // Only WaitingForActivation selects its own page; every other status, including
            // Registered from the online call, shows OnlineRegistration.
            _mediator.Send(MediatorMessage.ShowPage, _registrationStatus == RegistrationStatus.WaitingForActivation ? RegistrationPage.WaitingForActivation : RegistrationPage.OnlineRegistration);
            return _registrationStatus;
        }

        /// <summary>
        /// Registered once the program is activated locally, else the state the registration has reached.
        /// </summary>
        public Task<RegistrationStatus> GetRegistrationStatus(CultureInfo cultureInfo)
        {
            return Task.FromResult(_registrationManager.GotRegisteredAlready(_appInformation) ? RegistrationStatus.Registered : _registrationStatus);
        }

        private void ShowPage(object page)
        {
            if (Equals(page, RegistrationPage.WaitingForActivation))
            {
                // Recorded so that GetRegistrationStatus reports waiting even when the page is
                // reached from another page, such as after the e-mail page's registration.
                _registrationStatus = RegistrationStatus.WaitingForActivation;
            }

            // Example: page = UnlockKey sets IsShown to true only on the unlock-key view model and
            // to false on the other five; a parameter that is not a RegistrationPage hides all
            // six.
            Show(PrinoTiaVMContainer.Get<IInitializingRegistrationViewModel>(), page, RegistrationPage.PleaseWait);
            Show(PrinoTiaVMContainer.Get<IOnlineRegistrationViewModel>(), page, RegistrationPage.OnlineRegistration);
            Show(PrinoTiaVMContainer.Get<IUnlockKeyViewModel>(), page, RegistrationPage.UnlockKey);
            Show(PrinoTiaVMContainer.Get<IWaitingForActivationViewModel>(), page, RegistrationPage.WaitingForActivation);
            Show(PrinoTiaVMContainer.Get<ISuccessViewModel>(), page, RegistrationPage.Success);
            Show(PrinoTiaVMContainer.Get<IErrorViewModel>(), page, RegistrationPage.Error);
        }

        private static void Show(IPageViewModel viewModel, object page, RegistrationPage shownPage)
        {
            // A page whose view model the container returns as null is skipped.
            if (viewModel != null)
            {
                viewModel.IsShown = Equals(page, shownPage);
            }
        }
    }
}
