/*
 * Renders a recommendation object as the localized sentence shown for a service or autostart
 * entry. A service recommendation either says it is ignored or names the suggested start mode. An
 * autostart recommendation produces its own text only when it suggests deletion, and the reason
 * picks the sentence. Null and every other case fall back to the no-recommendation text.
 */
using AdjustmentsManager.Model;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Autostarts;
using RecommendationProvider.Model.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PCFresh.ViewModel.Converter.ServiceViewConverter
{
    internal class RecommendationToStringConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                if (value.GetType() == typeof(ServiceRecommendation))
                {
                    // Ignore is checked first, so an ignored recommendation never shows its
                    // start-type suggestion.
                    if (((ServiceRecommendation)value).Ignore) return Application.Current.FindResource("PCFresh.ServiceView.RecommendationIgnore") as string;

                    var startModeConverter = new StartModeToStringConverter();
                    // The start type is turned into text by reusing StartModeToStringConverter,
                    // then passed to string.Format with the RecommendationChange resource as the
                    // format.
                    var startModeString = (string) startModeConverter.Convert(((ServiceRecommendation)value).StartTypeSuggestion, typeof(string), null, culture);

                    return string.Format(Application.Current.FindResource("PCFresh.ServiceView.RecommendationChange") as string, startModeString);
                }
                else if (value.GetType() == typeof(AutostartRecommendation) || value.GetType() == typeof(AutostartRegistryRecommendation))
                {
                    // Both autostart types are read through AutostartRecommendation's ActionScope.
                    // A suggestion other than Delete falls through to the no-recommendation text.
                    if (((AutostartRecommendation)value).ActionScope.ActionSuggestion == RecommendationSuggestion.Delete)
                    {
                        if (((AutostartRecommendation)value).ActionScope.Reason.Equals(AutostartReasons.AUTOSTART_DUPLICATE))
                        {
                            return Application.Current.FindResource("PCFresh.AutostartView.MultipleEntryRecommendation");
                        }
                        else if (((AutostartRecommendation)value).ActionScope.Reason.Equals(AutostartReasons.AUTOSTART_UNDELETED_TEMPORARY))
                        {
                            return Application.Current.FindResource("PCFresh.AutostartView.RunOnceRecommendation");
                        }
                        else if (((AutostartRecommendation)value).ActionScope.Reason.Equals(AutostartReasons.AUTOSTART_DEADREFERENCE))
                        {
                            return Application.Current.FindResource("PCFresh.AutostartView.DeadReferenceRecommendation");
                        }
                        else
                        {
                            // Any deletion reason other than the three above is shown as a
                            // deactivation suggestion.
                            return Application.Current.FindResource("PCFresh.AutostartView.DeactivateRecommendation");
                        }
                    }
                }
            }
            return Application.Current.FindResource("PCFresh.ServiceView.NoRecommendation") as string;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null for every input, so the displayed text is never turned back into a
            // recommendation.
            return null;
        }
    }
}
