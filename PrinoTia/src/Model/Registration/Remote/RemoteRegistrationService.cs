/*
 * Talks to the registration server for two operations: checking whether an e-mail is on the
 * newsletter (GET) and requesting an activation link (POST). Each public method builds a
 * RemoteEndpointRequest with a fixed route, the built-in access token and an x-abs-useragent
 * header, then sends it through the injected IRemoteEndpoint. The reply's status code, Meta and
 * Data strings are mapped to a status enum in a response object. The four activation-link parsers
 * share ParseBaseMeta to check the meta block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AbCommons.Helper;
using AbCommons.Models;
using PrinoTia.Helper;
using PrinoTia.Model.Models;
using PrinoTia.Model.Registration.Remote.Enums;
using PrinoTia.Model.Registration.Remote.Interfaces;
using PrinoTia.Model.Registration.Remote.Models;
using Newtonsoft.Json;

namespace PrinoTia.Model.Registration.Remote
{
  public class RemoteRegistrationService : IRemoteRegistrationService
  {
    /// <summary>
    /// Performs the HTTP exchange. This class only builds requests and interprets the
    /// RemoteEndpointResponse that comes back.
    /// </summary>
    private readonly IRemoteEndpoint<RemoteEndpointResponse> _remoteRegistrationEndpoint;
    /// <summary>
    /// {0} receives the e-mail after ApplyEncoding, so a part a+b appears as a%2Bb in the route.
    /// </summary>
    private readonly string _routeUserInNewsletter = "/newslettersubscribers/{0}/enabled";
    private readonly string _routeSendActivationLink = "/registrations";
    private readonly string _registrationAccessToken = "<REGISTRATION_ACCESS_TOKEN>";

    public RemoteRegistrationService(IRemoteEndpoint<RemoteEndpointResponse> remoteRegistrationEndpoint)
    {
      _remoteRegistrationEndpoint = remoteRegistrationEndpoint;
    }

    /// <summary>
    /// Only eMail is required. When appInformation is null, the request goes out without the
    /// user-agent header. The e-mail travels in the route, so the request carries no values.
    /// </summary>
    public async Task<IsUserInNewsletterResponse> IsUserInNewsletter(string eMail, AppInformation appInformation, CultureInfo cultureInfo, CancellationToken cancellationToken)
    {
      Guard.ThrowIfNullOrWhitespace(eMail, nameof(eMail));
      var headers = new Dictionary<string, string>();
      if (appInformation != null)
      {
        headers.Add("x-abs-useragent", UserAgentHelper.CreateUserAgentHeaderValue(appInformation));
      }
      RemoteEndpointRequest remote = new RemoteEndpointRequest(string.Format(_routeUserInNewsletter, ApplyEncoding(eMail)), null, _registrationAccessToken, headers);
      RemoteEndpointResponse response = await _remoteRegistrationEndpoint.Request(remote, RemoteRequestType.Get);
      return ParseIsUserInNewsletterResponse(response);
    }

    /// <summary>
    /// All three arguments are required because BuildParameters and the user-agent header read each
    /// of them.
    /// </summary>
    public async Task<SendActivationLinkResponse> SendActivationLink(User user, AppInformation appInformation, CultureInfo cultureInfo, CancellationToken cancellationToken)
    {
      Guard.ThrowIfNull(user, nameof(user));
      Guard.ThrowIfNull(appInformation, nameof(appInformation));
      Guard.ThrowIfNull(cultureInfo, nameof(cultureInfo));

      Dictionary<string, string> parameters = BuildParameters(user, appInformation, cultureInfo);
      var headers = new Dictionary<string, string>();
      headers.Add("x-abs-useragent", UserAgentHelper.CreateUserAgentHeaderValue(appInformation));
      RemoteEndpointRequest remote = new RemoteEndpointRequest(_routeSendActivationLink, parameters, _registrationAccessToken,headers);
      RemoteEndpointResponse response = await _remoteRegistrationEndpoint.Request(remote, RemoteRequestType.Post);
      return ParseSendActivationLinkResponse(response);
    }

    /// <summary>
    /// Only '+' is rewritten, to %2B, and every other character passes through. Null or whitespace
    /// input is returned untouched.
    /// </summary>
    private string ApplyEncoding(string eMail)
    {
      if (string.IsNullOrWhiteSpace(eMail)) return eMail;
      eMail = eMail.Replace("+", "%2B");
      return eMail;
    }

    /// <summary>
    /// Only a 200 reply looks at the body. Enabled true gives Ok, while a body that deserializes to
    /// null or has Enabled false gives NotInNewsletter, the same as a 404. Other codes map by their
    /// number alone.
    /// </summary>
    private IsUserInNewsletterResponse ParseIsUserInNewsletterResponse(RemoteEndpointResponse response)
    {
      IsUserInNewsletterResponse responseObject;
      switch (response.ResponseCode)
      {
        case 200:
          IsUserInNewsletterResponseData data = JsonConvert.DeserializeObject<IsUserInNewsletterResponseData>(response.Data);
          if (data != null && data.Enabled)
            responseObject = new IsUserInNewsletterResponse(UserInNewsletterStatus.Ok);
          else
            responseObject = new IsUserInNewsletterResponse(UserInNewsletterStatus.NotInNewsletter);
          break;
        case 404:
          responseObject = new IsUserInNewsletterResponse(UserInNewsletterStatus.NotInNewsletter);
          break;
        case 403:
          responseObject = new IsUserInNewsletterResponse(UserInNewsletterStatus.InvalidAccessToken);
          break;
        case 429:
          responseObject = new IsUserInNewsletterResponse(UserInNewsletterStatus.TooManyRequests);
          break;
        // Every other code, 500 included, becomes ServerError, and no text from the reply is kept.
        default:
          responseObject = new IsUserInNewsletterResponse(UserInNewsletterStatus.ServerError);
          break;
      }

      return responseObject;
    }

    /// <summary>
    /// Builds the POST values. The keys are fixed and distinct, so no Add can throw for a
    /// duplicate. cultureInfo.ToString() gives the culture name, such as en-US.
    /// </summary>
    private Dictionary<string,string> BuildParameters(User user, AppInformation appInformation, CultureInfo cultureInfo)
    {
      Dictionary<string, string> dict = new Dictionary<string, string>();
      dict.Add("language", cultureInfo.ToString());
      dict.Add("user_email", user.Email);
      dict.Add("application_id", appInformation.AppId.ToString());
      dict.Add("application_name", appInformation.AppName.ToString());
      dict.Add("user_firstname", user.FirstName);
      dict.Add("user_lastname", user.LastName);
      dict.Add("promo_tag", appInformation.PromoTag);
      dict.Add("guid", user.AbUserId);

      return dict;
    }

    /// <summary>
    /// Only 201 reads the data section. 400, 403 and 429 read the meta error, 500 copies the raw
    /// meta into Message, and any other status (0 when there is no connection) is a ServerError.
    /// </summary>
    private SendActivationLinkResponse ParseSendActivationLinkResponse(RemoteEndpointResponse response)
    {
      switch (response.ResponseCode)
      {
        case 201:
          return ParseCreatedRequestMeta(response);
        case 400:
          return ParseBadRequestMeta(response);
        case 403:
          return ParseUnauthorizedMeta(response);
        case 429:
          return ParseTooManyRequestsMeta(response);
        case 500:
          return new SendActivationLinkResponse(ActivationLinkStatus.ServerError, ActivationLinkErrorCode.Error, response.Meta, string.Empty, string.Empty, string.Empty);
        default:
          // For example, a 502 reply yields the message "Unexpected status code 502."
          return new SendActivationLinkResponse(ActivationLinkStatus.ServerError, ActivationLinkErrorCode.Error, "Unexpected status code " + response.ResponseCode + ".", string.Empty, string.Empty, string.Empty);
      }
    }

    /// <summary>
    /// Handles 201. When the meta has Status true, ParseBaseMeta returns a ServerError, and
    /// ParseCreatedRequestData then replaces it, so Status true is the route to Created. When
    /// Status is false, a meta that passes ParseBaseMeta becomes InvalidAccessToken with the parsed
    /// code and the server's messages. ParseBaseMeta's ServerError or InvalidInformation results
    /// are returned unchanged.
    /// </summary>
    private SendActivationLinkResponse ParseCreatedRequestMeta(RemoteEndpointResponse endpointResponse)
    {
      ActivationLinkErrorCode errorCode = ActivationLinkErrorCode.Error;
      // Blank meta stops before deserialization with ServerError and code None. The 403, 429 and
      // 400 parsers repeat this check.
      if (string.IsNullOrWhiteSpace(endpointResponse.Meta))
        return new SendActivationLinkResponse(ActivationLinkStatus.ServerError, ActivationLinkErrorCode.None, "Meta-Element was null or empty.", string.Empty, string.Empty, string.Empty);
      ResponseMeta responseMeta = JsonConvert.DeserializeObject<ResponseMeta>(endpointResponse.Meta);
      SendActivationLinkResponse response = ParseBaseMeta(responseMeta, ref errorCode);
      if (response == null)
      {
        response = new SendActivationLinkResponse(ActivationLinkStatus.InvalidAccessToken, errorCode, responseMeta.Error.Message, responseMeta.Error.CustomerMessage, string.Empty, string.Empty);
      }
      else
      {
        if (responseMeta.Status)
        {
          response = ParseCreatedRequestData(responseMeta, endpointResponse.Data);
        }
      }
      return response;
    }

    /// <summary>
    /// Turns a 201 data section into Created with the server's UserEmail and Language. Blank data
    /// and data that deserializes to null each give ServerError with its own message.
    /// </summary>
    private SendActivationLinkResponse ParseCreatedRequestData(ResponseMeta responseMeta, string data)
    {
      SendActivationLinkResponse response = null;
      if (string.IsNullOrWhiteSpace(data))
      {
        return new SendActivationLinkResponse(ActivationLinkStatus.ServerError, ActivationLinkErrorCode.Error, "Received 201, but misses data.", string.Empty, string.Empty, string.Empty);
      }
      SendActivationLinkResponseData responseData = JsonConvert.DeserializeObject<SendActivationLinkResponseData>(data);
      if (responseData == null)
      {
        return new SendActivationLinkResponse(ActivationLinkStatus.ServerError, ActivationLinkErrorCode.Error, "Received 201, but data could not be parsed.", string.Empty, string.Empty, string.Empty);
      }
      response = new SendActivationLinkResponse(ActivationLinkStatus.Created, ActivationLinkErrorCode.None, string.Empty, string.Empty, responseData?.UserEmail, responseData?.Language);
      return response;
    }

    /// <summary>
    /// Handles 403. A meta that passes ParseBaseMeta becomes InvalidAccessToken with the parsed
    /// code and the server's Message and CustomerMessage; otherwise ParseBaseMeta's result is
    /// returned.
    /// </summary>
    private SendActivationLinkResponse ParseUnauthorizedMeta(RemoteEndpointResponse endpointResponse)
    {
      ActivationLinkErrorCode errorCode = ActivationLinkErrorCode.Error;
      if (string.IsNullOrWhiteSpace(endpointResponse.Meta))
        return new SendActivationLinkResponse(ActivationLinkStatus.ServerError, ActivationLinkErrorCode.None, "Meta-Element was null or empty.", string.Empty, string.Empty, string.Empty);
      ResponseMeta responseMeta = JsonConvert.DeserializeObject<ResponseMeta>(endpointResponse.Meta);
      SendActivationLinkResponse response = ParseBaseMeta(responseMeta, ref errorCode);
      if (response == null)
      {
        response = new SendActivationLinkResponse(ActivationLinkStatus.InvalidAccessToken, errorCode, responseMeta.Error.Message, responseMeta.Error.CustomerMessage, string.Empty, string.Empty);
      }
      return response;
    }

    /// <summary>
    /// Handles 429 like 403, except that the TooManyRequests result carries code None instead of
    /// the parsed code.
    /// </summary>
    private SendActivationLinkResponse ParseTooManyRequestsMeta(RemoteEndpointResponse endpointResponse)
    {
      ActivationLinkErrorCode errorCode = ActivationLinkErrorCode.Error;
      if (string.IsNullOrWhiteSpace(endpointResponse.Meta))
        return new SendActivationLinkResponse(ActivationLinkStatus.ServerError, ActivationLinkErrorCode.None, "Meta-Element was null or empty.", string.Empty, string.Empty, string.Empty);
      ResponseMeta responseMeta = JsonConvert.DeserializeObject<ResponseMeta>(endpointResponse.Meta);
      SendActivationLinkResponse response = ParseBaseMeta(responseMeta, ref errorCode);
      if (response == null)
      {
        response = new SendActivationLinkResponse(ActivationLinkStatus.TooManyRequests, ActivationLinkErrorCode.None, responseMeta.Error.Message, responseMeta.Error.CustomerMessage, string.Empty, string.Empty);
      }
      return response;
    }

    /// <summary>
    /// Handles 400. A meta that passes ParseBaseMeta becomes InvalidInformation with the parsed
    /// code and the server's two messages.
    /// </summary>
    private SendActivationLinkResponse ParseBadRequestMeta(RemoteEndpointResponse endpointResponse)
    {
      ActivationLinkErrorCode errorCode = ActivationLinkErrorCode.Error;
      if (string.IsNullOrWhiteSpace(endpointResponse.Meta))
        return new SendActivationLinkResponse(ActivationLinkStatus.ServerError, ActivationLinkErrorCode.None, "Meta-Element was null or empty.", string.Empty, string.Empty, string.Empty);
      ResponseMeta responseMeta = JsonConvert.DeserializeObject<ResponseMeta>(endpointResponse.Meta);
      SendActivationLinkResponse response = ParseBaseMeta(responseMeta, ref errorCode);
      if (response == null)
      {
        if (responseMeta != null)
        {
          response = new SendActivationLinkResponse(ActivationLinkStatus.InvalidInformation, errorCode, responseMeta.Error.Message, responseMeta.Error.CustomerMessage, string.Empty, string.Empty);
        }
        else
        {
          response = new SendActivationLinkResponse(ActivationLinkStatus.InvalidInformation, errorCode, string.Empty, string.Empty, string.Empty, string.Empty);
        }
      }
      return response;
    }

    /// <summary>
    /// Shared check of a parsed meta block, applied in this order: missing meta, Status true, null
    /// Error, then an Error.Code above the largest ActivationLinkErrorCode value. Each of these
    /// returns a finished result with code None. Null means the meta passed and the caller builds
    /// its own status-specific result. errorCode is set through ref before the range check.
    /// </summary>
    private SendActivationLinkResponse ParseBaseMeta(ResponseMeta responseMeta, ref ActivationLinkErrorCode errorCode)
    {
      if (responseMeta == null)
      {
        return new SendActivationLinkResponse(ActivationLinkStatus.ServerError, ActivationLinkErrorCode.None, "could not parse meta data.", string.Empty, string.Empty, string.Empty);
      }
      if (responseMeta.Status)
      {
        return new SendActivationLinkResponse(ActivationLinkStatus.ServerError, ActivationLinkErrorCode.None, "Status was true, but should be false.", string.Empty, string.Empty, string.Empty);
      }
      // ResponseMeta's constructor creates an Error, so Error is null here only if deserialization
      // replaced it with null.
      if (responseMeta.Error == null)
      {
        return new SendActivationLinkResponse(ActivationLinkStatus.ServerError, ActivationLinkErrorCode.None, "Error object was null.", string.Empty, string.Empty, string.Empty);
      }
      // Compares against the enum's largest underlying value. If that value were 5, a code of 7
      // would give InvalidInformation with "Invalid Code received.", while 5 would pass.
      int maxCode = (int) Enum.GetValues(typeof(ActivationLinkErrorCode)).Cast<int>().Max();
      errorCode = (ActivationLinkErrorCode) responseMeta.Error.Code;
      if (errorCode > (ActivationLinkErrorCode) maxCode)
      {
        return new SendActivationLinkResponse(ActivationLinkStatus.InvalidInformation, ActivationLinkErrorCode.None, "Invalid Code received.", string.Empty, string.Empty, string.Empty);
      }
      return null;
    }
  }
}
