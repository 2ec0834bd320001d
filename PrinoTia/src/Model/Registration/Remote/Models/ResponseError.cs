/*
 * Error part of a reply's meta. ParseBaseMeta casts Code to ActivationLinkErrorCode, and the
 * parsers pass on both messages.
 */
using System.Runtime.Serialization;

namespace PrinoTia.Model.Registration.Remote.Models
{
  public class ResponseError
  {
    [DataMember] public int Code { get; set; }
    [DataMember] public string Message { get; set; }
    [DataMember] public string CustomerMessage { get; set; }
  }
}
