using System;
using PrinoTia.Model.Models;

namespace PrinoTia.Model.Registration.Local.Interfaces
{
    /// <summary>
    /// Local store of program registrations, the local user and license entries; license entries
    /// are looked up by promo tag.
    /// </summary>
    public interface ILocalRegistrationService
    {
        /// <summary>
        /// Returns the current program registration data
        /// </summary>
        ProgramRegistration GetProgramRegistration(int appId, double versionNumber);


        /// <summary>
        /// Returns true if the local file contains a email address
        /// </summary>
        bool HasLocalUserEmail();


        /// <summary>
        /// Checks if the local registration file got an email address
        /// </summary>
        string GetLocalUserEmail();


        /// <summary>
        /// Returns true if the requested version of the requested app is activated or not.
        /// </summary>
        bool IsMajorVersionActivated(int AppId, double versionNumber);


        /// <summary>
        /// Adds the given program registration to the local storage
        /// </summary>
        void AddProgramRegistration(ProgramRegistration registration);


        /// <summary>
        /// Tries to update the program registration to the local storage
        /// </summary>
        void UpdateProgramRegistration(ProgramRegistration registration);


        /// <summary>
        /// Returns the current registration of the user
        /// </summary>
        User GetLocalUser();


        /// <summary>
        /// Sets the current registration of the user
        /// </summary>
        void SetLocalUser(User user);


        /// <summary>
        /// Adds license information
        /// </summary>
        void AddLicenseInformation(string promoTag, string license, string activation, TimeSpan remainingRunTime);


        /// <summary>
        /// Returns existing license information
        /// </summary>
        LicenseInformation GetLicenseInformation(string promoTag);


        /// <summary>
        /// Verifies if the license informations got stored locally.
        /// </summary>
        bool IsLicenseActivated(string promoTag);

        /// <summary>
        /// Stores a new remaining run time for the given license entry together with its last
        /// online check.
        /// </summary>
        void UpdateRuntimeAndLastOnlineCheck(LicenseInformation licenseInformation, TimeSpan timeSpan);
    }
}
