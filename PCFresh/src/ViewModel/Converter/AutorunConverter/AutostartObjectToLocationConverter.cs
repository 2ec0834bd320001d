/*
 * Turns an autostart entry into a localized location label for WPF binding: a translated format
 * string gets the translated name of the entry's source (registry, autostart folder or task
 * scheduler) put into its placeholder. A null value, a blank format translation, an entry of
 * another type or a blank source translation all give null. Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using MinoDor;
using AbStartup.Models;

namespace PCFresh.ViewModel.Converter.AutorunConverter
{
    public class AutostartObjectToLocationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                string formatstring = AbstractApplication.Language.GetTranslation("PCFresh.AutostartView.AutostartLocation");
                string container = "";
                if (!string.IsNullOrWhiteSpace(formatstring))
                {

                    if (value is RegistryEntry)
                    {
                        container = AbstractApplication.Language.GetTranslation("PCFresh.AutostartView.Registry");
                    }
                    else if (value is AutostartFolderEntry)
                    {
                        container = AbstractApplication.Language.GetTranslation("PCFresh.Converter.Folder");
                    }
                    else if (value is TaskSchedulerEntry)
                    {
                        container = AbstractApplication.Language.GetTranslation("PCFresh.Converter.Taskscheduler");
                    }

                    // The container stays empty when the value matches none of the three entry
                    // types, so such values give null rather than a label with an empty
                    // placeholder.
                    return string.IsNullOrWhiteSpace(container) ? null : string.Format(formatstring, container);
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
