/*
 * Supplies the SelectedItem for a ComboBox bound to a registry performance entry. It takes the
 * first RegKeyItem's CurrentValue or, when that is null, its DefaultValue. If that value is not
 * already among the item's Values, Convert appends it, so the ComboBox always has a matching
 * option to select; binding therefore changes the entry's Values list. ConvertBack returns null,
 * so a selection is not passed back through this converter.
 */
using PerformanceManager.Models;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace PCFresh.ViewModel.Converter.PerformanceConverter
{
    public class ComboboxSelectedEntryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value != null && value.GetType() == typeof(RegistryPerformanceEntry))
            {
                if(((RegistryPerformanceEntry)value).RegKeyItems != null && ((RegistryPerformanceEntry)value).RegKeyItems.Count > 0)
                {
                    RegKeyItem regItem = ((RegistryPerformanceEntry)value).RegKeyItems[0];
                    if(regItem != null)
                    {
                        object currentValue = regItem.CurrentValue;

                        if(currentValue == null)
                        {
                            currentValue = regItem.DefaultValue;
                        }

                        if (currentValue is Int32) {
                            int matches = ((RegistryPerformanceEntry)value).RegKeyItems[0].Values.Where(o => (Int32)o == (Int32)currentValue).Count();
                            // Example: CurrentValue null, DefaultValue 3 and Values {0, 1, 2}. No
                            // option matches, so 3 is appended, giving {0, 1, 2, 3}, and 3 is
                            // returned.
                            if (matches == 0)
                            {
                                ((RegistryPerformanceEntry)value).RegKeyItems[0].Values.Add(currentValue);
                            }
                            return currentValue;
                        }
                        else if(currentValue is String)
                        {
                            int matches = 0;
                            foreach (object item in ((RegistryPerformanceEntry)value).RegKeyItems[0].Values)
                            {
                                if (item is Int32)
                                {
                                    // A string current value is parsed before it is compared with
                                    // integer options, so "2" matches option 2. The parse runs
                                    // again for each integer option.
                                    if ((Int32)item == Int32.Parse(currentValue as string))
                                        matches++;
                                }
                                else if(item is String)
                                    if ((String)item == (String)currentValue)
                                        matches++;
                            }
                            if (matches == 0)
                            {
                                ((RegistryPerformanceEntry)value).RegKeyItems[0].Values.Add(currentValue);
                            }
                            return currentValue;
                        }
                    }
                        
                }
            }
            
            // Reached for a null or non-registry value, an empty or null RegKeyItems list, a null
            // first item, or a value that is neither Int32 nor String, including null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.GetType()== typeof(string))
            {
                return null;
            }
            return null;
        }
    }
}
