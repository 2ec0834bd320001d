/*
 * Raw license reply that keeps the HTTP status as its number, so HttpStatusCode.NotFound becomes
 * 404, next to the validity content.
 */
using System;
using System.Net;

namespace PrinoTia.Model.Registration.Remote.Models
{
  public class RemoteEndpointLicenseResponse
  {
    public int ResponseCode { get; private set; }
    public ValidityResponseDTO Content { get; private set; }

    public RemoteEndpointLicenseResponse(HttpStatusCode statusCode, ValidityResponseDTO content)
    {
      ResponseCode = Convert.ToInt32(statusCode);
      Content = content;
    }
  }
}
