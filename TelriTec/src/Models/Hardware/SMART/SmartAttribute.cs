using System.Linq;

namespace TelriTec.Models.Hardware.SMART;

    /// <summary>
    /// Class that represents a SMART Attribute retrieved from the drive.
    /// </summary>
    public class SmartAttribute
    {
        /// <summary>
        /// Decimal ID of this particular SMART Attribute (typically 1-99).
        /// </summary>
        public byte Id { get; set; }

        /// <summary>
        /// Hexadecimal ID of this particular SMART Attribute.
        /// </summary>
        /// <remarks>
        /// Pattern must match the pattern \d{2}.
        /// </remarks>
        public string? HexId { get; set; }

        /// <summary>
        /// Name that defines this particular SMART Attribute.
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// Value retrieved from the current row of 'raw1' bytes.
        /// </summary>
        /// <remarks>
        /// Each SMART Attribute has a current = non-normalized = raw value associated with it.
        /// This is the active SMART value that the hard drive's firmware assigns to what it sees as the attribute's
        /// current state. This value might be normalized on the Windows Server 2008 platform.
        /// While spare blocks remain, the Normalized value starts at 100 (64h), and decreases toward the Threshold
        /// value by the percent of reserved space that remains.
        /// Once the Normalized value reaches the vendor-defined Threshold value, a user-accessible spare sector area is
        /// no longer available.</remarks>
        public byte Value { get; set; }

        /// <summary>
        /// First raw value for this smart attribute
        /// </summary>
        public byte RawValue1 { get; set; }

        /// <summary>
        /// Second raw value for this smart attribute
        /// </summary>
        public byte RawValue2 { get; set; }
        
        /// <summary>
        /// Value retrieved from the current row of 'raw1' bytes.
        /// </summary>
        public string RawValue
        {
            // The text is the two raw bytes in decimal joined by a space; for example 5 and 0 give
            // "5 0".
            get => $"{RawValue1} {RawValue2}";
        }

        /// <summary>
        /// Most typically used to represent the normalized value, using a range of 0-100,
        /// where 100 might represent brand new hardware.
        /// </summary>
        /// <remarks>
        /// Each SMART Attribute also has a normalized value recorded. Normalized values range between 1 and 253
        /// (01h - FDh).
        /// This value is most typically used to represent the normalized value, using a range of 0-100,
        /// where 100 might represent brand new hardware.
        /// Thresholds for each SMART Attribute are defined by the drive or OEM vendor, and are nonscalar.
        /// A value of 253 (FDh) is always the best condition.</remarks>
        public byte Threshold { get; set; }

        /// <summary>
        /// The normalized value whether it 100, 253 or 42 resembles the worst condition this
        /// hard drive has experienced since the last power cycle, and/or the lowest level this SMART Attribute's
        /// value ever dropped to since the last SMART Data reset event,
        /// and/or since the last SMART Attributes value reset event.
        /// </summary>
        public byte Worst { get; set; }

        /// <summary>
        /// A normalized value of 253 (FDh) resembles the best condition possible.
        /// A normalized value of 1 (01h) resembles the worst condition possible.
        /// A normalized value of 0 (00h) is not an option.
        /// A Reserved value of 253 (FDh) tells the BIOS that the Attribute is low.
        /// </summary>
        public byte Status { get; set; }
    }
