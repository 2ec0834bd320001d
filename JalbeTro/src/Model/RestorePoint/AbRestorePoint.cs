using JalbeTro.Interface;
using System;

namespace JalbeTro.Model.RestorePoint
{
    /// <summary>
    /// Model class to hold data of an Restore Point for display in Backup Manager
    /// </summary>
    public class AbRestorePoint : IBackupSet
    {
        /// <summary>
        /// Id is SequenceNumber, which RestorePointManager sorts on to find the newest point.
        /// </summary>
        public DateTime CreationTime { get; private set; }

        /// <summary>
        /// Description of the restore point
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Sequence number of the restore point
        /// </summary>
        public uint SequenceNumber { get; private set; }

        /// <summary>
        /// Equals <see cref="SequenceNumber"/> 
        /// </summary>
        public uint Id => SequenceNumber;

        /// <summary>
        /// Returns string.empty as restore points don't have a path
        /// </summary>
        public string BackupFilePath => string.Empty;

        public AbRestorePoint(string description, DateTime creationTime, uint sequenceNumber)
        {
            Description = description;
            CreationTime = creationTime;
            SequenceNumber = sequenceNumber;
        }

        /// <summary>
        /// Reads fixed positions of the CIM datetime text: characters 0–3 are the year, 4–5 month,
        /// 6–7 day, 8–9 hour, 10–11 minute and 12–13 second. The rest is ignored.
        /// </summary>
        public AbRestorePoint(string description, string creationTime, uint sequenceNumber)
        {
            Description = description;

            try
            {
                int year = Convert.ToInt32(new string(creationTime.ToCharArray(0, 4)));
                int month = Convert.ToInt32(new string(creationTime.ToCharArray(4, 2)));
                int day = Convert.ToInt32(new string(creationTime.ToCharArray(6, 2)));
                int hour = Convert.ToInt32(new string(creationTime.ToCharArray(8, 2)));
                int minute = Convert.ToInt32(new string(creationTime.ToCharArray(10, 2)));
                int second = Convert.ToInt32(new string(creationTime.ToCharArray(12, 2)));

                // The offset suffix is not applied. The digits are stamped as UTC as they stand.
                CreationTime = new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc);
            }
            catch
            {
                // Null, short, non-digit or out-of-range text all end up as MinValue.
                CreationTime = DateTime.MinValue;
            }

            SequenceNumber = sequenceNumber;
        }
    }
}
