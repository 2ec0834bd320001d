using System.Threading.Tasks;
using PrinoTia.Model.Registration.Remote.Enums;
using PrinoTia.Model.Registration.Remote.Interfaces;
using PrinoTia.Model.Registration.Remote.Models;
using RestSharp;

namespace PrinoTia.Model.Registration.Remote
{
    /// <summary>
    /// Sends requests to the registration server (host + route) and splits its JSON reply into meta and data.
    /// </summary>
    public class RemoteRegistrationEndpoint : IRemoteEndpoint<RemoteEndpointResponse>
    {
        private readonly string _host;
        private readonly string _accessToken;

        public RemoteRegistrationEndpoint(string host, string accessToken)
        {
            _host = host;
            _accessToken = accessToken;
        }

        /// <summary>
        /// No connection gives the status 0.
        /// </summary>
        public async Task<RemoteEndpointResponse> Request(RemoteEndpointRequest request, RemoteRequestType remoteRequestType)
        {
            var response = await Send(_host, _accessToken, request, remoteRequestType);
            return new RemoteResponseParser().Parse(response);
        }

        /// <summary>
        /// GET or POST (the values as JSON body) to host + route. The token goes in the Authorization header: the
        /// request's own access token, else the endpoint's. The additional headers are sent as they are.
        /// </summary>
        internal static Task<IRestResponse> Send(string host, string accessToken, RemoteEndpointRequest request, RemoteRequestType remoteRequestType)
        {
            var restRequest = new RestRequest(request.Route, remoteRequestType == RemoteRequestType.Post ? Method.POST : Method.GET);
            restRequest.AddHeader("Authorization", "Bearer " + (request.AccessToken ?? accessToken));
            if (request.AdditionalHeaders != null)
            {
                foreach (var header in request.AdditionalHeaders)
                {
                    restRequest.AddHeader(header.Key, header.Value);
                }
            }

            if (remoteRequestType == RemoteRequestType.Post && request.Values != null)
            {
                restRequest.AddJsonBody(request.Values);
            }

            return new RestClient(host).ExecuteAsync(restRequest);
        }
    }
}
