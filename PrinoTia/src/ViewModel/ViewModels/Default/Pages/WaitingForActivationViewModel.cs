/*
 * Starts a polling loop each time the mediator announces this page and cancels it when another
 * page is shown or the window closes. Each round asks the remote service whether the stored user's
 * address is confirmed. On Ok it registers the program offline and asks for the success page,
 * which stops the loop. The resend command requests a new activation mail and reports a failure
 * through ShowError.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AbCommons.Commands;
using AbCommons.Models;
using AbLog.Commons.Interfaces;
using PrinoTia.Model.Interfaces;
using PrinoTia.Model.Registration.Remote;
using PrinoTia.Model.Registration.Remote.Enums;
using PrinoTia.ViewModel.Enums;
using PrinoTia.ViewModel.Interfaces.Pages;
using PrinoTia.ViewModel.Mediator.Interfaces;

namespace PrinoTia.ViewModel.ViewModels.Default.Pages
{
    /// <summary>
    /// While this page is shown it asks the registration server every little while whether the user has confirmed the
    /// e-mail; once confirmed, the program is activated locally and the success page is shown. Another page or a
    /// closed window stops the asking.
    /// </summary>
    public class WaitingForActivationViewModel : PageViewModel, IWaitingForActivationViewModel
    {
        /// <summary>
        /// The delay begins only after a response arrives, so each check starts about ten seconds
        /// after the previous one has finished.
        /// </summary>
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(10);

        private readonly IAbLog _logger;
        private readonly IMediator _mediator;
        private readonly IRegistrationManager _registrationManager;
        private readonly RemoteRegistrationService _remoteRegistrationService;
        private readonly AppInformation _appInformation;
        private readonly CultureInfo _cultureInfo;
        private CancellationTokenSource _polling;
        private string _email;

        public WaitingForActivationViewModel(IAbLog logger, IMediator mediator, IRegistrationManager registrationManager, RemoteRegistrationService remoteRegistrationService,
            string contactUrl, AppInformation appInformation, CultureInfo cultureInfo)
        {
            _logger = logger;
            _mediator = mediator;
            _registrationManager = registrationManager;
            _remoteRegistrationService = remoteRegistrationService;
            _appInformation = appInformation;
            _cultureInfo = cultureInfo;
            ContactUrl = contactUrl;
            ResendEmailCommand = new RelayCommand(_ => ResendEmail());
            ChangeEmailAddressCommand = new RelayCommand(_ => mediator.Send(MediatorMessage.ShowPage, RegistrationPage.OnlineRegistration));
            // The page arrives as a boxed RegistrationPage; announcing this page again while it is
            // already shown restarts the loop.
            mediator.Register(MediatorMessage.ShowPage, page =>
            {
                if (Equals(page, RegistrationPage.WaitingForActivation))
                {
                    PollActivation();
                }
                else
                {
                    StopPolling();
                }
            });
            mediator.Register(MediatorMessage.RegistrationWindowClosed, _ => StopPolling());
        }

        public string Email
        {
            get => _email;
            private set => SetProperty(ref _email, value);
        }

        public string ContactUrl { get; }

        public ICommand ResendEmailCommand { get; }

        public ICommand ChangeEmailAddressCommand { get; }

        private async void PollActivation()
        {
            // Cancels any earlier loop first, so that loop ends instead of running beside this
            // one.
            StopPolling();
            // The loop holds its own source in a local, so a later start that replaces _polling
            // does not change what this loop checks.
            var polling = _polling = new CancellationTokenSource();
            try
            {
                // The address is read once per start; a change made elsewhere counts only from the
                // next start.
                Email = _registrationManager.GetUser()?.Email;
                while (!polling.IsCancellationRequested)
                {
                    var response = await _remoteRegistrationService.IsUserInNewsletter(Email, _appInformation, _cultureInfo, polling.Token);
                    // The second check drops a confirmation that arrives after the page was left,
                    // so the window does not jump back to Success.
                    if (response.UserInNewsletterStatus == UserInNewsletterStatus.Ok && !polling.IsCancellationRequested)
                    {
                        _registrationManager.RegisterProgramOffline(_appInformation);
                        // Sending Success runs this instance's own ShowPage callback, which
                        // cancels the token; the return ends the loop in any case.
                        _mediator.Send(MediatorMessage.ShowPage, RegistrationPage.Success);
                        return;
                    }

                    await Task.Delay(PollInterval, polling.Token);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                // Any other failure ends this loop after logging; checking resumes only when the
                // page is shown again.
                _logger?.Error("Checking the activation failed", exception);
            }
        }

        private void StopPolling()
        {
            _polling?.Cancel();
        }

        private async void ResendEmail()
        {
            try
            {
                var response = await _registrationManager.SendActivationLink(_registrationManager.GetUser(), _appInformation, _cultureInfo, CancellationToken.None);
                // Any status but Created sends ShowError, whose page switch also stops polling; an
                // exception is only logged, and the page stays shown.
                if (response.ActivationLinkStatus != ActivationLinkStatus.Created)
                {
                    _mediator.Send(MediatorMessage.ShowError, "The activation mail could not be sent.");
                }
            }
            catch (Exception exception)
            {
                _logger?.Error("Resending the activation mail failed", exception);
            }
        }
    }
}
