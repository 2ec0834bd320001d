using System;
using System.IO;
using AbTelemetry.Model;
using Newtonsoft.Json;

namespace AbTelemetry
{
    /// <summary>
    /// Usage events of the maker's programs, kept locally: each event is appended as one JSON line to
    /// <see cref="LocalEventFilePath"/>.
    /// </summary>
    public static class AbTelemetryFacade
    {
        private static readonly object Lock = new object();

        /// <summary>
        /// The file the events are appended to; by default <c>AbTelemetry/local_events.jsonl</c> in the local app data.
        /// </summary>
        public static string LocalEventFilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AbTelemetry", "local_events.jsonl");

        public static void AddLocalEventTelemetry(string telemetryTable, string telemetryName, bool flag)
        {
            AddLocalEventTelemetry(telemetryTable, telemetryName, null, 0, null, flag);
        }

        /// <summary>
        /// Appends the event to the local event file; the time is now when none is given.
        /// </summary>
        public static void AddLocalEventTelemetry(string telemetryTable, string telemetryName, string telemetryExtraData = null,
            int value = 0, DateTime? timestamp = null, bool flag = false)
        {
            var line = JsonConvert.SerializeObject(new LocalEventTelemetry
            {
                TelemetryTable = telemetryTable,
                TelemetryName = telemetryName,
                TelemetryExtraData = telemetryExtraData,
                Value = value,
                Timestamp = timestamp ?? DateTime.Now,
                Flag = flag
            });

            lock (Lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LocalEventFilePath));
                File.AppendAllText(LocalEventFilePath, line + Environment.NewLine);
            }
        }
    }
}
