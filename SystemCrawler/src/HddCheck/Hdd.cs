using System;
using System.IO;
using System.Management;

using Microsoft.Win32.SafeHandles;

namespace SystemCrawler.HddCheck
{
    /// <summary>
    /// Holds what is known about one drive. Only DI and DeterminedType are used to decide the
    /// system disk type.
    /// </summary>
    internal class Hdd : EventArgs
    {
        #region MemberVariables

        #region public HddDeterminedType - DeterminedType
        /// <summary>
        /// This enum tells what kind of HDD the drive is.
        /// </summary>
        public HddDeterminedType DeterminedType = HddDeterminedType.UNSURE;

        /// <summary>
        /// PROBABLY_USB and UNSURE both leave the system disk fact unset.
        /// </summary>
        public enum HddDeterminedType
        {
            SSD,
            NON_SSD,
            PROBABLY_USB,
            UNSURE

        }

        #endregion

        #region public DriveInfo - DI
        /// <summary>
        /// Contains the current drive information (like total space, free space, etc.)
        /// </summary>
        public DriveInfo DI;

        #endregion

        #region public string - Physical Drive
        /// <summary>
        /// Contains the short description text of the physical drive
        /// </summary>
        public string Model;
        /// <summary>
        /// Contains the manufacturer
        /// </summary>
        public string Manufacturer;
        /// <summary>
        /// Contains the serial number
        /// </summary>
        public string SerialNumber;

        #endregion

        /// <summary>
        /// Index of the drive of which the current drive is a parent of
        /// </summary>
        public int ParentOf = -1;

        /// <summary>
        /// Index of the drive that the current drive extends
        /// </summary>
        public int Extends = -1;
        /// <summary>
        /// -1 means not yet assigned, the same as ParentOf and Extends.
        /// </summary>
        public int InternalDriveIndex = -1;
        public HddState Seek;
        public HddState Rotation;

        #endregion

        public enum HddState
        {
            CanSeek,
            CantSeek,
            Rotation,
            NoRotation,
            ErrorSeek,
            ErrorRotation
        }

        #region Constructors

        /// <summary>
        /// Writes one field per line, separated by CRLF. Every line needs DI to be set.
        /// </summary>
        public string ToString(bool hddData)
        {
            return DI.RootDirectory + "\r\n" +
                    DI.Name + "\r\n" +
                    DI.VolumeLabel + "\r\n" +
                    DI.DriveType + "\r\n" +
                    DI.DriveFormat + "\r\n" +
                    Manufacturer + "\r\n" +
                    Model + "\r\n" +
                    SerialNumber + "\r\n" +
                    ParentOf + "\r\n" +
                    Seek + "\r\n" +
                    Rotation + "\r\n" +
                    DeterminedType;
        }

        /// <summary>
        /// Gives a short label such as "Local Disk C:\ (Is SSD)", where the first part is the
        /// volume label. This also needs DI to be set.
        /// </summary>
        public override string ToString()
        {
            var type = "";
            switch (DeterminedType)
            {
                case HddDeterminedType.NON_SSD:
                    type = "No SSD";
                    break;
                case HddDeterminedType.PROBABLY_USB:
                    type = "Probably SSD";
                    break;
                case HddDeterminedType.SSD:
                    type = "Is SSD";
                    break;
                case HddDeterminedType.UNSURE:
                    type = "Unsure";
                    break;

            }
            // Get Drive Information
            return DI.VolumeLabel + " " + DI.Name + " (" + type + ")";
        }
        #endregion

    }
}
