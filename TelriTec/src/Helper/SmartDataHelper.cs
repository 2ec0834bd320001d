/*
 * Reads SMART attribute values and thresholds from two root\WMI classes and stores the decoded
 * list on one disk drive. The public GetSmartData pairs the results of both queries by position,
 * decodes each pair's VendorSpecific byte arrays through the private overload, and keeps the list
 * whose InstanceName contains the drive's PNPDeviceID. The private overload walks the arrays in
 * 12-byte entries, and FromBytes decodes one entry and advances the shared offset through its ref
 * parameter.
 */
using TelriTec.Models.Hardware;
using TelriTec.Models.Hardware.SMART;
using AbLog.Commons.Interfaces;
using System;
using System.Collections.Generic;
using System.Management;

namespace TelriTec.Helper
{
    public class SmartDataHelper
    {
        /// <summary>
        /// Returns null for a null drive or when WMI throws a ManagementException. Otherwise the
        /// result is the drive's own SmartAttributes, set only from pairs whose InstanceName
        /// contains its PNPDeviceID, compared case-insensitively (null when none does).
        /// </summary>
        public static List<SmartAttribute>? GetSmartData(DiskDrive drive, IAbLog? log)
        {
            if (drive != null)
            {
                var searcher = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSStorageDriver_ATAPISmartData");
                var thresholdSearcher = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSStorageDriver_FailurePredictThresholds");

                var results = searcher.Get();
                var thresholdResults = thresholdSearcher.Get();

                var enumerator = results.GetEnumerator();
                var thresholdEnumerator = thresholdResults.GetEnumerator();

                List<SmartAttribute>? smartAttribs = null;

                // Results are paired purely by enumeration order, and the loop ends as soon as
                // either query runs out.
                while (enumerator.MoveNext() && thresholdEnumerator.MoveNext())
                {
                    try
                    {
                        var queryObj = (ManagementObject)enumerator.Current;
                        var thresholdObj = (ManagementObject)thresholdEnumerator.Current;

                        var vendorSpecific = (byte[])queryObj.GetPropertyValue("VendorSpecific");
                        var thresholdVendorSpecific = (byte[])thresholdObj.GetPropertyValue("VendorSpecific");

						smartAttribs = GetSmartData(vendorSpecific, thresholdVendorSpecific);

						var instanceName = (string)queryObj["InstanceName"];
                        var pnpDeviceId = drive.PNPDeviceID;

                        // Lower-casing both strings makes the containment test case-insensitive. A
                        // null name or ID, or a failed cast, throws an exception the empty catch
                        // swallows, so that pair is skipped.
                        instanceName = instanceName.ToLower();
                        pnpDeviceId = pnpDeviceId.ToLower();

                        if (instanceName.Contains(pnpDeviceId))
                        {
                            drive.SmartAttributes = smartAttribs;
                        }
                    }
                    catch (ManagementException mEx)
                    {
                        log?.Error("SmartData could not be read:", mEx);
                        // This returns null, but SmartAttributes keeps any list stored by an
                        // earlier pair.
                        return null;
                    }
                    catch (Exception) { }
                }

                // With no match, whatever SmartAttributes held before the call is returned.
                return drive.SmartAttributes;
            }

            return null;
        }

        private static List<SmartAttribute> GetSmartData(byte[] arrVendorSpecific, byte[] arrThresholdVendorSpecific)
        {
            const int SMART_ATTRIBUTTE_SIZE_COUNT = 12;
            List<SmartAttribute> smartAttributes = new List<SmartAttribute>();

            // Entries start after the first two bytes and are 12 bytes apart: offsets 2, 14, 26
            // and so on. FromBytes advances i, so the loop stops only when i passes the end of
            // either array.
            for (int i = 2; i < arrVendorSpecific.Length && i < arrThresholdVendorSpecific.Length;)
            {
                SmartAttribute smartAttr = FromBytes(arrVendorSpecific, arrThresholdVendorSpecific, ref i, SMART_ATTRIBUTTE_SIZE_COUNT);

                if (smartAttr != null) smartAttributes.Add(smartAttr);
            }

            return smartAttributes;
        }

        private static SmartAttribute FromBytes(byte[] arrVendorSpecific, byte[] arrThresholdVendorSpecific, ref int offset, int count)
        {
            try
            {
                SmartAttribute attr = new SmartAttribute();

                // For a 30-byte array the entry at 14 passes this test (19 < 30) while the one at
                // 26 is dropped (31 >= 30).
                if (offset + 5 >= arrVendorSpecific.Length)
                {
                    return null;
                }

                if (offset + 5 >= arrThresholdVendorSpecific.Length)
                {
                    return null;
                }

                byte id = arrVendorSpecific[offset];

                // If index is 0, just leave
                if (id == 0x00)
                {
                    return null;
                }

                attr.Id = id;
                // Lower-case hex without padding: id 194 gives "c2", id 5 gives "5".
                attr.HexId = Convert.ToString(id, 16);
                attr.Status = arrVendorSpecific[offset + 1];
                attr.Value = arrVendorSpecific[offset + 3];
                attr.Worst = arrVendorSpecific[offset + 4];
                attr.RawValue1 = arrVendorSpecific[offset + 5];
                attr.RawValue2 = arrVendorSpecific[offset + 6];

                // The name stays Undefined unless the id is a defined member of
                // SmartAttributeType.
                attr.Name = Convert.ToString(SmartAttributeType.Undefined);

                if(Enum.IsDefined(typeof(SmartAttributeType), id))
                {
                    object attributeType = Enum.ToObject(typeof(SmartAttributeType), id);

                    if(attributeType != null)
                    {
                        attr.Name = Convert.ToString((SmartAttributeType)attributeType);
                    }
                }

                //check the second table for the threshold value
                if (id == arrThresholdVendorSpecific[offset]) 
                {
                    // The threshold array uses the same entry layout, with the threshold byte
                    // right after the id; when the ids differ, Threshold is left unset and only a
                    // console line is written.
                    attr.Threshold = arrThresholdVendorSpecific[offset + 1];
                }
                else
                {
                    Console.WriteLine("Wrong id");
                }
                
                return attr;
            }
            finally
            {
                // The offset advances on every exit, including null returns and exceptions, so the
                // caller's loop always moves forward.
                offset = offset + count;
            }
        }
    }
}
