using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using MinoDor;
using TelriTec.Models.Hardware;
using DorraVik.Model.Enums;

namespace PCFresh.ViewModel.Converter.ServiceViewConverter
{
    /// <summary>
    /// This class provides a basic string for a given <see cref="ServiceStartType"/> for use in various GUIs. 
    /// </summary>
    internal class StartModeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the four known start types get text; any other value or type yields null.
            if (value is ServiceStartType serviceStartType)
            {
                switch (serviceStartType)
                {
                    case ServiceStartType.Automatic:
                        return AbstractApplication.Language.GetTranslation("PCFresh.ServiceView.Auto");
                    case ServiceStartType.AutomaticDelayedStart:
                        return AbstractApplication.Language.GetTranslation("PCFresh.ServiceView.AutoDelayed");
                    case ServiceStartType.Disabled:
                        return AbstractApplication.Language.GetTranslation("PCFresh.ServiceView.Disabled");
                    case ServiceStartType.Manual:
                        return AbstractApplication.Language.GetTranslation("PCFresh.ServiceView.Manual");
                    default:
                        return null;
                }
            }

            // A null value, like any other value that is not a start type, yields null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
