/*
 * Describes one call to the remote endpoint: route, values, optional access token and extra
 * headers, all set at construction. Equality covers only route and values, so two requests that
 * differ only in token or headers count as equal.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrinoTia.Model.Registration.Remote.Models
{
  public class RemoteEndpointRequest
  {
    public string Route { get; private set; }
    public string AccessToken { get; private set; }
    public Dictionary<string, string> Values { get; private set; }
    public Dictionary<string, string> AdditionalHeaders { get; private set; }

    /// <summary>
    /// Token and headers default to null. Values may also be null, and Equals treats that as
    /// different from an empty dictionary.
    /// </summary>
    public RemoteEndpointRequest(string route, Dictionary<string, string> values, string accessToken = null, Dictionary<string, string> additionalHeaders = null)
    {
      AdditionalHeaders = additionalHeaders;
      Route = route;
      Values = values;
      AccessToken = accessToken;
    }

    public override bool Equals(object obj)
    {
      RemoteEndpointRequest data = obj as RemoteEndpointRequest;
      if (data == null)
        return false;

      bool valuesAreTheSame = false;
      if (Values != null && data.Values != null)
      {
        // Counts must match and every key here must appear in the other with an equal value. For
        // example, {a:1,b:2} matches {b:2,a:1} but not {a:1}.
        valuesAreTheSame = Values.Keys.Count == data.Values.Keys.Count && Values.Keys.All(k => data.Values.ContainsKey(k) && string.Equals(Values[k], data.Values[k]));
      }
      else
      {
        valuesAreTheSame = Values == null && data.Values == null;
      }

      bool routeIsTheSame = string.Equals(Route, data.Route);

      return valuesAreTheSame && routeIsTheSame;
    }

    /// <summary>
    /// Starts at 13. A null, empty or whitespace route adds nothing, so a request with no route and
    /// no values hashes to 13.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 13;

      if (!string.IsNullOrWhiteSpace(Route))
        hash = (hash * 7) + Route.GetHashCode();

      // By content and in any order, as Equals compares them; the access token is left out as there.
      if (Values != null)
        hash = (hash * 7) + Values.Aggregate(0, (h, pair) => h ^ pair.Key.GetHashCode() ^ (pair.Value?.GetHashCode() ?? 0));

      return hash;
    }
  }
}
