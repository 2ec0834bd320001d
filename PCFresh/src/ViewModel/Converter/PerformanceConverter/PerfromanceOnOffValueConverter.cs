/*
 * Reports whether an On/Off performance setting is currently on, for a toggle bound one-way. For a
 * registry entry, it reads the first RegKeyItem's CurrentValue as text and flips the result when
 * any key of the entry is listed in InverseLogic. For a Windows service entry, it reports whether
 * the service is running. Any other type gives false.
 */
using PerformanceManager.Models;
using static PerformanceManager.Models.ValueProvider;
using System;
using System.Globalization;
using System.Windows.Data;

namespace PCFresh.ViewModel.Converter.PerformanceConverter
{
    internal class PerfromanceOnOffValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.GetType() == typeof(RegistryPerformanceEntry))
            {
                if (((RegistryPerformanceEntry)value).RegKeyItems != null && ((RegistryPerformanceEntry)value).RegKeyItems.Count > 0)
                {
                    object currentValue = ((RegistryPerformanceEntry)value).RegKeyItems[0].CurrentValue;

                    if (currentValue != null)
                    {
                        string toEvaluate = currentValue.ToString();
                        // Only the exact texts "Y", "1", "N" and "0" are recognised, and
                        // case-sensitively. A null current value or any other text, such as "y" or
                        // "2", falls through to false.
                        if (toEvaluate.Equals("Y") || toEvaluate.Equals("1"))
                        {
                            if (HasInverseValueLogic((RegistryPerformanceEntry)value))
                            {
                                return false;
                            }
                            return true;
                        }
                        else if (toEvaluate.Equals("N") || toEvaluate.Equals("0"))
                        {
                            // Example: a CurrentValue of 0 on an entry with a key listed in
                            // InverseLogic yields true.
                            if (HasInverseValueLogic((RegistryPerformanceEntry)value))
                            {
                                return true;
                            }
                            return false;
                        }
                    }
                }
            }
            else if (value.GetType() == typeof(WindowsServiceEntry))
            {
                if(((WindowsServiceEntry)value).WindowsService.IsRunning == true)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Checks every RegKeyItem, not only the first one whose value is read, and returns at the
        /// first key name found in InverseLogic.
        /// </summary>
        private bool HasInverseValueLogic(RegistryPerformanceEntry entry)
        {
            foreach (RegKeyItem regItem in entry.RegKeyItems)
            {
                if (InverseLogic.Contains(regItem.KeyName))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
