/*
 * Maps a recommendation object to the localized sentence shown beside it. A service recommendation
 * either says to ignore it or names the suggested start mode, which StartModeToStringConverter
 * produces. An autostart delete suggestion picks its text by reason, and a performance
 * recommendation gets one fixed text. Everything else, including null and autostart
 * recommendations that do not suggest deletion, falls through to the no-recommendation text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using MinoDor;
using DorraVik.Model.Enums;
using PCFresh.ViewModel.Converter.ServiceViewConverter;
using RecommendationProvider.Model;
using RecommendationProvider.Model.Enums;

namespace PCFresh.ViewModel.Converter
{
    class RecommendationToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ServiceRecommendation serviceRecommendation)
            {
                if (serviceRecommendation.Ignore)
                {
                    return AbstractApplication.Language.GetTranslation("PCFresh.ServiceView.RecommendationIgnore");
                }

                var converter = new StartModeToStringConverter();
                // A start type the other converter does not handle comes back as null, which
                // string.Format renders as an empty placeholder.
                var startMode = (string)converter.Convert(serviceRecommendation.StartTypeSuggestion, typeof(string), null, culture);

                return string.Format(AbstractApplication.Language.GetTranslation("PCFresh.ServiceView.RecommendationChange"), startMode);
            }

            if (value is AutostartRecommendation autostartRecommendation)
            {
                if (autostartRecommendation.ActionScope.ActionSuggestion == RecommendationSuggestion.Delete)
                {
                    // The reasons are checked in order: duplicate, leftover temporary entry, dead
                    // reference; any other reason gets the general deactivate text.
                    if (autostartRecommendation.ActionScope.Reason.Equals(AutostartReasons.AUTOSTART_DUPLICATE))
                    {
                        return AbstractApplication.Language.GetTranslation("PCFresh.AutostartView.MultipleEntryRecommendation");
                    }

                    if (autostartRecommendation.ActionScope.Reason.Equals(AutostartReasons.AUTOSTART_UNDELETED_TEMPORARY))
                    {
                        return AbstractApplication.Language.GetTranslation("PCFresh.AutostartView.RunOnceRecommendation");
                    }

                    if (autostartRecommendation.ActionScope.Reason.Equals(AutostartReasons.AUTOSTART_DEADREFERENCE))
                    {
                        return AbstractApplication.Language.GetTranslation("PCFresh.AutostartView.DeadReferenceRecommendation");
                    }

                    return AbstractApplication.Language.GetTranslation("PCFresh.AutostartView.DeactivateRecommendation");
                }
            }
            else if (value is PerformanceRecommendation)
            {
                return AbstractApplication.Language.GetTranslation("PCFresh.PerformanceView.ChangeRecommendation");
            }

            return AbstractApplication.Language.GetTranslation("PCFresh.ServiceView.NoRecommendation");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null instead of throwing, unlike the other converters in this folder tree.
            return null;
        }
    }
}
