/*
 * Data section of a 201 activation-link reply. ParseCreatedRequestData copies both fields into a
 * Created result.
 */
using System.Runtime.Serialization;

namespace PrinoTia.Model.Registration.Remote.Models
{
  public class SendActivationLinkResponseData
  {
    [DataMember] public string UserEmail { get; set; }
    [DataMember] public string Language { get; set; }
  } 
}
