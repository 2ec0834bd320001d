using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using AbCommons.Models;
using AbLog.Commons.Interfaces;
using PrinoTia.Model.Interfaces;
using PrinoTia.Model.Models;
using PrinoTia.Model.Providers.Interfaces;
using PrinoTia.Model.Registration.Enums;
using PrinoTia.Model.Registration.Local.Interfaces;
using PrinoTia.Model.Registration.Remote.Enums;
using PrinoTia.Model.Registration.Remote.Interfaces;
using PrinoTia.Model.Registration.Remote.Models;

namespace PrinoTia.Model.Registration
{
    /// <summary>
    /// Joins the local registration store, the trial calculation, the e-mail check and the remote registration and
    /// licence services. A program counts as registered when its major version is activated locally (by a confirmed
    /// e-mail or an unlock key).
    /// </summary>
    public class RegistrationManager : IRegistrationManager
    {
        private readonly IRemoteLicenseService _remoteLicenseService;
        private readonly IRemoteRegistrationService _remoteRegistrationService;
        private readonly ILocalRegistrationService _localRegistrationService;
        private readonly IEmailValidationProvider _emailValidationProvider;
        private readonly ITrialCalculationProvider _trialCalculationProvider;
        private readonly IAbLog _logger;

        public RegistrationManager(
            IRemoteLicenseService remoteLicenseService,
            IRemoteRegistrationService remoteRegistrationService,
            ILocalRegistrationService localRegistrationService,
            IEmailValidationProvider emailValidationProvider,
            ITrialCalculationProvider trialCalculationProvider,
            IAbLog logger)
        {
            _remoteLicenseService = remoteLicenseService;
            _remoteRegistrationService = remoteRegistrationService;
            _localRegistrationService = localRegistrationService;
            _emailValidationProvider = emailValidationProvider;
            _trialCalculationProvider = trialCalculationProvider;
            _logger = logger;
        }

        /// <summary>
        /// A given user (new input) must have a valid e-mail address and is stored; without one the stored user is
        /// taken. Then an activation link is sent to the user's address: WaitingForActivation when the server
        /// created it, else Unregistered.
        /// </summary>
        public async Task<RegistrationStatus> RegisterProgramOnline(AppInformation appInformation, CultureInfo currentCultureInfo, CancellationToken cancellationToken, User user = null)
        {
            if (GotRegisteredAlready(appInformation))
            {
                return RegistrationStatus.Registered;
            }

            if (user != null)
            {
                if (!_emailValidationProvider.IsEmailValid(user.Email))
                {
                    return RegistrationStatus.Unregistered;
                }

                _localRegistrationService.SetLocalUser(user);
            }

            user = GetUser();
            if (string.IsNullOrWhiteSpace(user?.Email))
            {
                return RegistrationStatus.Unregistered;
            }

            var response = await SendActivationLink(user, appInformation, currentCultureInfo, cancellationToken);
            if (response.ActivationLinkStatus != ActivationLinkStatus.Created)
            {
                _logger?.Warn("No activation link sent: " + response.ActivationLinkStatus + " " + response.Message);
                return RegistrationStatus.Unregistered;
            }

            return RegistrationStatus.WaitingForActivation;
        }

        public bool NeedsRegistration(AppInformation appInformation)
        {
            return !GotRegisteredAlready(appInformation) && _trialCalculationProvider.HasProgramExpired(GetOrAddProgramRegistration(appInformation));
        }

        public bool GotRegisteredAlready(AppInformation appInformation)
        {
            return _localRegistrationService.IsMajorVersionActivated(appInformation.AppId, appInformation.Version);
        }

        public Task<SendActivationLinkResponse> SendActivationLink(User user, AppInformation appInformation, CultureInfo cultureInfo, CancellationToken cancellationToken)
        {
            return _remoteRegistrationService.SendActivationLink(user, appInformation, cultureInfo, cancellationToken);
        }

        /// <summary>
        /// The user id is the activation. Only an activated licence is stored, with the runtime the server gives.
        /// </summary>
        public async Task<LicenseResponse> ActivateLicense(string license, AppInformation appInformation)
        {
            var activation = GetUser().AbUserId;
            var response = await _remoteLicenseService.ActivateLicense(license, activation, appInformation);
            if (response.LicenseStatus == LicenseStatus.Activated)
            {
                _localRegistrationService.AddLicenseInformation(appInformation.PromoTag, license, activation, response.RemainingRunTime);
            }

            return response;
        }

        /// <summary>
        /// Asks the server about the stored licence; when it is still active its runtime is brought up to date.
        /// </summary>
        public async Task<bool> IsLicenseValid(AppInformation appInformation)
        {
            var licenseInformation = string.IsNullOrWhiteSpace(appInformation.PromoTag) ? null : _localRegistrationService.GetLicenseInformation(appInformation.PromoTag);
            if (licenseInformation == null)
            {
                return false;
            }

            var response = await _remoteLicenseService.CheckLicense(licenseInformation.License, licenseInformation.Activation, appInformation);
            if (response.LicenseStatus != LicenseStatus.Activated)
            {
                return false;
            }

            _localRegistrationService.UpdateRuntimeAndLastOnlineCheck(licenseInformation, response.RemainingRunTime);
            return true;
        }

        /// <summary>
        /// Marks the program's major version as activated in the local store (the unlock key's and the confirmed
        /// e-mail's way); its trial start is kept.
        /// </summary>
        public void RegisterProgramOffline(AppInformation appInformation)
        {
            var registration = GetOrAddProgramRegistration(appInformation);
            registration.IsActivated = true;
            _localRegistrationService.UpdateProgramRegistration(registration);
        }

        public User GetUser()
        {
            return _localRegistrationService.GetLocalUser();
        }

        /// <summary>
        /// The first ask starts the trial. Negative once the trial is over.
        /// </summary>
        public int GetDaysUntilTrialExpires(AppInformation _appInformation, int days = 30)
        {
            return _trialCalculationProvider.GetDaysUntilTrialExpires(GetOrAddProgramRegistration(_appInformation), days);
        }

        /// <summary>
        /// Whole days left of the stored licence; 0 without a licence or a validity, or once it has run out.
        /// </summary>
        public int GetDaysUntilLicenseExpires(AppInformation _appInformation)
        {
            var validUntil = string.IsNullOrWhiteSpace(_appInformation.PromoTag) ? null : _localRegistrationService.GetLicenseInformation(_appInformation.PromoTag)?.ValidUntil;
            return validUntil == null ? 0 : Math.Max(0, (int)(validUntil.Value - DateTime.UtcNow).TotalDays);
        }

        /// <summary>
        /// The stored registration of the program's major version; a missing one is added (the trial starts now).
        /// </summary>
        private ProgramRegistration GetOrAddProgramRegistration(AppInformation appInformation)
        {
            var registration = _localRegistrationService.GetProgramRegistration(appInformation.AppId, appInformation.Version);
            if (registration == null)
            {
                registration = new ProgramRegistration(appInformation);
                _localRegistrationService.AddProgramRegistration(registration);
            }

            return registration;
        }
    }
}
