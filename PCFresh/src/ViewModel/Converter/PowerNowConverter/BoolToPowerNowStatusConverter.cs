/*
 * Builds the status text for the manual and automatic PowerNow switches from one
 * PowerNowConfiguration. The converter parameter selects which of the two switches is described.
 */
using PowerNow.Model;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PCFresh.ViewModel.Converter.PowerNowConverter
{
    public class BoolToPowerNowStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            PowerNowConfiguration powerNowConfig = value as PowerNowConfiguration;

            // Manual shows On only for an active configuration that is not automatic. An automatic
            // configuration reads Off here even while it is active.
            if (((string)parameter).Equals("manual"))
            {
                if (powerNowConfig.IsAuto == false && powerNowConfig.IsActive == true)
                {
                    return Application.Current.FindResource("PCFresh.PowerNow.ActivationStatusOn");
                }
                return Application.Current.FindResource("PCFresh.PowerNow.ActivationStatusOff");
            }

            // Auto tells started from stopped while IsAuto is true. When IsAuto is false, it shows
            // the stopped-off text.
            if (((string)parameter).Equals("auto"))
            {
                if (powerNowConfig.IsAuto == true && powerNowConfig.IsActive == true)
                {
                    return Application.Current.FindResource("PCFresh.PowerNow.AutoActivationStatusOn.Started");
                }
                else if (powerNowConfig.IsAuto == true && powerNowConfig.IsActive == false)
                {
                    return Application.Current.FindResource("PCFresh.PowerNow.AutoActivationStatusOn.Stopped");
                }
                return Application.Current.FindResource("PCFresh.PowerNow.ActivationStatusOff.stopped");
            }
            // Any parameter other than the exact lowercase "manual" or "auto" gives an empty
            // string.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
