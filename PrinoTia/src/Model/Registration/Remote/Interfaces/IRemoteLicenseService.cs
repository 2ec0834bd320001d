using System.Threading.Tasks;
using AbCommons.Models;
using PrinoTia.Model.Registration.Remote.Models;

namespace PrinoTia.Model.Registration.Remote.Interfaces
{
    /// <summary>
    /// Activation and check take the same license, activation and application information and both
    /// return a LicenseResponse.
    /// </summary>
    public interface IRemoteLicenseService
    {
        /// <summary>
        /// Calls the file ActivateLicense on the abnet server to activate a license
        /// </summary>
        Task<LicenseResponse> ActivateLicense(string license, string activation, AppInformation appInformation);



        /// <summary>
        /// Calls the file CheckLicense
        /// </summary>
        Task<LicenseResponse> CheckLicense(string license, string activation, AppInformation appInformation);
    }
}
