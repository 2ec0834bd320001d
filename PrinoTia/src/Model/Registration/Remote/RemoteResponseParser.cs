/*
 * Converts a raw RestSharp response into a status code plus the serialized meta and data sections
 * of its JSON body. A null response becomes an internal server error with empty sections. Content
 * that does not parse as a JSON object leaves both sections empty but keeps the status code.
 */
using PrinoTia.Model.Registration.Remote.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Net;

namespace PrinoTia.Model.Registration.Remote
{
    public class RemoteResponseParser
    {
        public RemoteEndpointResponse Parse(IRestResponse rawRestResponse)
        {
            string meta = string.Empty;
            string data = string.Empty;
            string content = string.Empty;
            HttpStatusCode statusCode = HttpStatusCode.Unused;

            if (rawRestResponse == null)
            {
                return new RemoteEndpointResponse(Convert.ToInt32(HttpStatusCode.InternalServerError), meta, data);
            }

            content = rawRestResponse.Content;
            statusCode = rawRestResponse.StatusCode;
            try
            {
                // JObject.Parse throws for anything that is not a JSON object, including a
                // top-level array, and that case lands in the catch below.
                dynamic json = JObject.Parse(rawRestResponse.Content);
                dynamic jsonMeta = json.meta;
                dynamic jsonData = json.data;

                meta = JsonConvert.SerializeObject(jsonMeta);
                data = JsonConvert.SerializeObject(jsonData);
            }
            catch
            {
                meta = string.Empty;
                data = string.Empty;
            }

            // A section serialized as an empty array is treated as absent, so callers get an empty
            // string for it.
            if (string.Equals(meta, "{[]}") || string.Equals(meta, "[]"))
                meta = string.Empty;
            if (string.Equals(data, "{[]}") || string.Equals(data, "[]"))
                data = string.Empty;

            return new RemoteEndpointResponse(Convert.ToInt32(statusCode), meta, data);
        }
    }
}
