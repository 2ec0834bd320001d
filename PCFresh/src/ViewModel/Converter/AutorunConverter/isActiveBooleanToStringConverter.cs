using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PCFresh.ViewModel.Converter.AutorunConverter
{
    /// <summary>
    /// Convert the state active flag to a string that can be displayed in the list lines in the UI.
    /// Because the flag is a boolean var convert it to a string of the corresping languag as a convenient name.
    /// </summary>
    public class isActiveBooleanToStringConverter : IValueConverter

    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
            {
                return (string)Application.Current.FindResource("PCFresh.Converter.Enabled");
            }
            return (string)Application.Current.FindResource("PCFresh.Converter.Disabled");
        }


        /// <summary>
        /// Only the exact localized enabled text maps back to true; any other string, including the
        /// text in another language, yields false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(((string)value).Equals((string)Application.Current.FindResource("PCFresh.Converter.Enabled")))
            {
                return true;
            }
            return false;
        }
    }
}
