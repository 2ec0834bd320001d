/*
 * Raw reply from the registration endpoint: a numeric status plus the Meta and Data JSON strings,
 * which RemoteRegistrationService deserializes separately.
 */
namespace PrinoTia.Model.Registration.Remote.Models
{
  public class RemoteEndpointResponse
  {
    public int ResponseCode { get; private set; }
    public string Meta { get; private set; }
    public string Data { get; private set; }

    public RemoteEndpointResponse(int responseCode, string meta, string data)
    {
      ResponseCode = responseCode;
      Meta = meta;
      Data = data;
    }
  }
}
