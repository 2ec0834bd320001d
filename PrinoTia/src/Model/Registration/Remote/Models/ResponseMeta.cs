/*
 * Meta block of a reply. The constructor pre-creates Error, so Error is non-null unless
 * deserialization replaces it.
 */
using System.Runtime.Serialization;

namespace PrinoTia.Model.Registration.Remote.Models
{
  public class ResponseMeta
  {
    public ResponseMeta()
    {
      Error = new ResponseError();
    }

    [DataMember] public bool Status { get; set; }
    [DataMember] public ResponseError Error { get; set; }
  }
}
