using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using AbCommons.Models;
using PrinoTia.Model.Models;
using PrinoTia.Model.Registration.Enums;
using PrinoTia.Model.Registration.Remote.Models;

namespace PrinoTia.Model.Interfaces
{
    /// <summary>
    /// Entry point for registration, license activation and trial state of an application described
    /// by AppInformation.
    /// </summary>
    public interface IRegistrationManager
    {
        /// <summary>
        /// Registers the loaded program online
        /// </summary>
        Task<RegistrationStatus> RegisterProgramOnline(AppInformation appInformation, CultureInfo currentCultureInfo, CancellationToken cancellationToken, User user = null);


        /// <summary>
        /// Returns true we need a registration to start again
        /// </summary>
        bool NeedsRegistration(AppInformation appInformation);


        /// <summary>
        /// Returns true if this program is registered already
        /// </summary>
        bool GotRegisteredAlready(AppInformation appInformation);


        /// <summary>
        /// Sends an activation link to the users email folder
        /// </summary>
        Task<SendActivationLinkResponse> SendActivationLink(User user, AppInformation appInformation, CultureInfo cultureInfo, CancellationToken cancellationToken);


        /// <summary>
        /// Activates the given license for the application.
        /// </summary>
        /// <param name="license">OK such as BABC-12345678</param>
        /// <param name="appInformation">The application information</param>
        Task<LicenseResponse> ActivateLicense(string license, AppInformation appInformation);


        /// <summary>
        /// Returns true if the license of the user is valid
        /// </summary>
        Task<bool> IsLicenseValid(AppInformation appInformation);



        /// <summary>
        /// Locally activates the trial
        /// </summary>
        void RegisterProgramOffline(AppInformation appInformation);


        /// <summary>
        /// Returns the user of the registration Manager
        /// </summary>
        User GetUser();


        /// <summary>
        /// Days left of a trial lasting the given number of days, 30 by default.
        /// </summary>
        int GetDaysUntilTrialExpires(AppInformation _appInformation, int days = 30);
        /// <summary>
        /// Days left before the activated license of the given application runs out.
        /// </summary>
        int GetDaysUntilLicenseExpires(AppInformation _appInformation);
    }
}
