using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PrinoTia.Model.Registration.Remote.Enums;
using PrinoTia.Model.Registration.Remote.Interfaces;
using PrinoTia.Model.Registration.Remote.Models;

namespace PrinoTia.Model.Registration.Remote
{
    /// <summary>
    /// Sends requests to the licence server (host + route); the reply's body is the licence's validity.
    /// </summary>
    public class RemoteLicenseEndpoint : IRemoteEndpoint<RemoteEndpointLicenseResponse>
    {
        private readonly string _host;
        private readonly string _accessToken;

        public RemoteLicenseEndpoint(string host, string accessToken)
        {
            _host = host;
            _accessToken = accessToken;
        }

        /// <summary>
        /// No connection gives the status 0. A body that is empty or no validity gives no content.
        /// </summary>
        public async Task<RemoteEndpointLicenseResponse> Request(RemoteEndpointRequest request, RemoteRequestType remoteRequestType)
        {
            var response = await RemoteRegistrationEndpoint.Send(_host, _accessToken, request, remoteRequestType);
            ValidityResponseDTO validity = null;
            try
            {
                validity = JsonConvert.DeserializeObject<ValidityResponseDTO>(response.Content ?? string.Empty);
            }
            catch (JsonException)
            {
            }

            return new RemoteEndpointLicenseResponse(response.StatusCode, validity);
        }
    }
}
