/*
 * Outcome of an activation-link request, filled entirely by the constructor; only the two enum
 * properties have setters, and those are private. RemoteRegistrationService passes string.Empty
 * for fields that don't apply. As a result, UserEmail and Language carry values only on a Created
 * result, and failures carry the server's messages or a local description.
 */
using PrinoTia.Model.Registration.Remote.Enums;
using PrinoTia.Model.Registration.Remote.Interfaces;

namespace PrinoTia.Model.Registration.Remote.Models
{
  public class SendActivationLinkResponse : IResponse
  {
    public ActivationLinkStatus ActivationLinkStatus { get; private set; }
    public ActivationLinkErrorCode ActivationLinkErrorCode { get; private set; }
    public string CustomerMessage { get; }
    public string Message { get; }
    public string UserEmail { get; }
    public string Language { get; }

    public SendActivationLinkResponse(ActivationLinkStatus activationLinkStatus, ActivationLinkErrorCode activationLinkErrorCode, string message, string customerMessage, string userEmail, string language)
    {
      ActivationLinkStatus = activationLinkStatus;
      ActivationLinkErrorCode = activationLinkErrorCode;
      Message = message;
      CustomerMessage = customerMessage;
      UserEmail = userEmail;
      Language = language;
    }
  }
}
