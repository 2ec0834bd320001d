/*
 * Result of a newsletter-subscription check. The constructor sets only the status, which
 * RemoteRegistrationService picks from the HTTP status code and, for 200, from the Enabled flag.
 */
using System.Security.Policy;
using PrinoTia.Model.Registration.Remote.Enums;
using PrinoTia.Model.Registration.Remote.Interfaces;

namespace PrinoTia.Model.Registration.Remote.Models
{
  public class IsUserInNewsletterResponse : IResponse
  {
    public UserInNewsletterStatus UserInNewsletterStatus { get; }
    public string CustomerMessage { get; }
    public string Message { get; }

    public IsUserInNewsletterResponse(UserInNewsletterStatus status)
    {
      UserInNewsletterStatus = status;
    }
  }
}
