/*
 * Used as a binding converter; Convert treats anything but a boxed true, null included, as off.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PCFresh.ViewModel.Converter
{
    /// <summary>
    /// PowerNow on counts 1, off counts 0.
    /// </summary>
    public class PowerNowBoolToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? 1 : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any int above 0 means on; zero, negatives and non-int values mean off.
            return value is int count && count > 0;
        }
    }
}
