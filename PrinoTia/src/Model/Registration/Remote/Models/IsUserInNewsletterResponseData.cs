/*
 * Data section of a 200 newsletter reply; Enabled true is the only path to status Ok.
 */
using System.Runtime.Serialization;

namespace PrinoTia.Model.Registration.Remote.Models
{
  public class IsUserInNewsletterResponseData
  {
    [DataMember]public bool Enabled { get; set; }
  }
}
