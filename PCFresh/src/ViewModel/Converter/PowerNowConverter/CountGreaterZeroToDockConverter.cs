/*
 * Picks a Dock side for a panel from an item count: the bound value must be an int and the
 * ConverterParameter a Dock. When the count is above zero the side is swapped, Top with Left and
 * Right with Bottom. A count of zero or less returns the parameter unchanged. Conversion back is
 * not supported.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace PCFresh.ViewModel.Converter.PowerNowConverter
{
    [ValueConversion(typeof(int), typeof(Dock), ParameterType = typeof(Dock))]
    internal class CountGreaterZeroToDockConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dock = (Dock)parameter;
            if ((int)value > 0)
            {
                switch (dock)
                {
                    case Dock.Top:
                        return Dock.Left;
                    case Dock.Left:
                        return Dock.Top;
                    case Dock.Right:
                        return Dock.Bottom;
                    case Dock.Bottom:
                        return Dock.Right;
                    default:
                        return dock;
                }
            }

            return dock;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
