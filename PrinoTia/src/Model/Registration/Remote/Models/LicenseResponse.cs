/*
 * Client-facing license result. RemainingRunTime comes from the validity's milliseconds, so 90000
 * becomes 1 minute 30 seconds, and it is TimeSpan.MinValue when no validity is given.
 */
using System;
using PrinoTia.Model.Registration.Remote.Enums;

namespace PrinoTia.Model.Registration.Remote.Models
{
  public class LicenseResponse
  {
    public LicenseStatus LicenseStatus { get; }
    public string CustomerMessage { get; }
    public string Message { get; }
    public TimeSpan RemainingRunTime { get; }

    public LicenseResponse(LicenseStatus status, string customerMessage, ValidityResponseDTO validity)
    {
      LicenseStatus = status;
      CustomerMessage = customerMessage;
      RemainingRunTime = validity != null ? TimeSpan.FromMilliseconds(validity.RemainingRuntimeMSec) : TimeSpan.MinValue;
    }
  }
}
