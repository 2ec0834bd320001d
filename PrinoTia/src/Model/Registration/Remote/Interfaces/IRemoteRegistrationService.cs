using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using AbCommons.Models;
using PrinoTia.Model.Models;
using PrinoTia.Model.Registration.Remote.Models;

namespace PrinoTia.Model.Registration.Remote.Interfaces
{
    /// <summary>
    /// Server calls for the newsletter lookup and the activation mail; both take the caller's
    /// culture and a cancellation token so a pending request can be abandoned.
    /// </summary>
    public interface IRemoteRegistrationService
    {
   

        /// <summary>
        /// Calls the command "IsUserOnNewsletter" on the server to test if the request email may have been in the etrade database
        /// </summary>
        Task<IsUserInNewsletterResponse> IsUserInNewsletter(string eMail, AppInformation appInformation, CultureInfo cultureInfo, CancellationToken cancellationToken);




        /// <summary>
        /// Calls the command "SendActivationLink" on the server to automatically send an activation link to the users email folder
        /// </summary>
        Task<SendActivationLinkResponse> SendActivationLink(User user, AppInformation appInformation, CultureInfo cultureInfo, CancellationToken cancellationToken);

    }
}
