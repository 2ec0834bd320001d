/*
 * Validity data from a license reply. LicenseResponse turns RemainingRuntimeMSec into a TimeSpan,
 * so 60000 becomes one minute.
 */
using System;
using System.Runtime.Serialization;

namespace PrinoTia.Model.Registration.Remote.Models
{
  [DataContract]
  public class ValidityResponseDTO
  {
    [DataMember]
    public double RemainingRuntimeMSec { get; set; }

    [DataMember]
    public DateTime? ExpireDate { get; set; }
  }
}
