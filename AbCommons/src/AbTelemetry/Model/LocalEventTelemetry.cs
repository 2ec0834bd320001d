using System;

namespace AbTelemetry.Model
{
    /// <summary>
    /// One usage event as it is kept in the local event file.
    /// </summary>
    public class LocalEventTelemetry
    {
        public string TelemetryTable { get; set; }
        public string TelemetryName { get; set; }
        public string TelemetryExtraData { get; set; }
        public int Value { get; set; }
        public DateTime Timestamp { get; set; }
        public bool Flag { get; set; }
    }
}
