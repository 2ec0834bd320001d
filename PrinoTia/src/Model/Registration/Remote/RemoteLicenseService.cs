/*
 * Turns license activation and license check calls into GET requests against a remote endpoint,
 * and maps the HTTP status of each reply to a license status. Both public operations first
 * validate their inputs. They then build a route from the promo tag, the URL-encoded license and
 * the activation value, and attach a user agent header derived from the app information. The
 * request is sent through the injected endpoint and the reply is handed to ParseLicenseResponse.
 * Between calls the class holds only the endpoint and the two route templates.
 */
using AbCommons.Helper;
using AbCommons.Models;
using PrinoTia.Helper;
using PrinoTia.Model.Registration.Remote.Interfaces;
using PrinoTia.Model.Registration.Remote.Models;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Web;

namespace PrinoTia.Model.Registration.Remote
{
    public class RemoteLicenseService : IRemoteLicenseService
    {
        /// <summary>
        /// Injected transport that performs the HTTP request and returns the typed license
        /// response; both operations send through it.
        /// </summary>
        private readonly IRemoteEndpoint<RemoteEndpointLicenseResponse> _remoteLicenseEndpoint;
        /// <summary>
        /// Placeholders are filled in order with promo tag, encoded license and activation, e.g.
        /// promo tag A, license "x y" and activation 7 give /activate/A/x+y/7.
        /// </summary>
        private readonly string _routeActivateLicense = "/activate/{0}/{1}/{2}";
        private readonly string _routeCheckLicense = "/check/{0}/{1}/{2}";

        public RemoteLicenseService(IRemoteEndpoint<RemoteEndpointLicenseResponse> remoteLicenseEndpoint)
        {
            _remoteLicenseEndpoint = remoteLicenseEndpoint;
        }

        public async Task<LicenseResponse> ActivateLicense(string license, string activation, AppInformation appInformation)
        {
            // All four guards run before any header or request is built, so a missing license,
            // activation, app information or promo tag fails without a network call.
            Guard.ThrowIfNullOrWhitespace(license, nameof(license));
            Guard.ThrowIfNullOrWhitespace(activation, nameof(activation));
            Guard.ThrowIfNull(appInformation, nameof(appInformation));
            Guard.ThrowIfNullOrWhitespace(appInformation.PromoTag, nameof(appInformation.PromoTag));

            var headers = new Dictionary<string, string>
            {
                { "x-abs-useragent", UserAgentHelper.CreateUserAgentHeaderValue(appInformation) }
            };

            // Only the license is URL-encoded; the promo tag and activation go into the route as
            // given, and the two other request arguments are passed as null.
            var request = new RemoteEndpointRequest(string.Format(_routeActivateLicense, appInformation.PromoTag, HttpUtility.UrlEncode(license), activation), null, null, headers);
            var response = await _remoteLicenseEndpoint.Request(request, Enums.RemoteRequestType.Get);
            return ParseLicenseResponse(response);
        }

        public async Task<LicenseResponse> CheckLicense(string license, string activation, AppInformation appInformation)
        {
            Guard.ThrowIfNullOrWhitespace(license, nameof(license));
            Guard.ThrowIfNullOrWhitespace(activation, nameof(activation));
            Guard.ThrowIfNull(appInformation, nameof(appInformation));
            Guard.ThrowIfNullOrWhitespace(appInformation.PromoTag, nameof(appInformation.PromoTag));

            var headers = new Dictionary<string, string>
            {
                { "x-abs-useragent", UserAgentHelper.CreateUserAgentHeaderValue(appInformation) }
            };

            // Same request shape as activation, differing only in the check route.
            var request = new RemoteEndpointRequest(string.Format(_routeCheckLicense, appInformation.PromoTag, HttpUtility.UrlEncode(license), activation), null, null, headers);
            var response = await _remoteLicenseEndpoint.Request(request, Enums.RemoteRequestType.Get);
            return ParseLicenseResponse(response);
        }

        /// <summary>
        /// Chooses the status from the response code alone; the content is passed through unchanged
        /// in every branch, and only the forbidden, server error and unknown cases carry a message.
        /// </summary>
        public static LicenseResponse ParseLicenseResponse(RemoteEndpointLicenseResponse response)
        {
            switch (response.ResponseCode)
            {
                case (int)HttpStatusCode.OK:
                    return new LicenseResponse(Enums.LicenseStatus.Activated, string.Empty, response.Content);

                case (int)HttpStatusCode.Forbidden:
                    return new LicenseResponse(Enums.LicenseStatus.InvalidAccessToken, "Invalid token provided", response.Content);

                case (int)HttpStatusCode.NotAcceptable:
                    return new LicenseResponse(Enums.LicenseStatus.NotAcceptable, string.Empty, response.Content);

                case (int)HttpStatusCode.Gone:
                    return new LicenseResponse(Enums.LicenseStatus.CampaignOrLicenseExpired, string.Empty, response.Content);

                // 423 (Locked) is matched as a plain integer.
                case 423:
                    return new LicenseResponse(Enums.LicenseStatus.CampaignInactiveOrTooManyActivations, string.Empty, response.Content);

                case (int)HttpStatusCode.InternalServerError:
                    return new LicenseResponse(Enums.LicenseStatus.ServerError, "Server error", response.Content);

                default:
                    // Any code not listed, such as 404 or 401, ends here as Unknown.
                    return new LicenseResponse(Enums.LicenseStatus.Unknown, "Unknown server error", response.Content);
            }
        }

    }
}
