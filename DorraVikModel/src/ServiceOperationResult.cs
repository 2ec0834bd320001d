/*
 * Carries a service call's outcome: an unsigned status code plus topic, description and operation
 * text.
 */
using System;

namespace DorraVik.Model
{
    public class ServiceOperationResult
    {
        public UInt32 StatusCode { get; set; }
        public string Topic { get; set; }
        public string Description { get; set; }
        public string Operation { get; set; }
    }
}
