/*
 * Turns a performance category name into its localized display text from the application
 * resources. Convert parses the string value into PerformanceCategory and maps each listed member
 * to its own resource key. ConvertBack is unsupported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PCFresh.ViewModel.Converter.PerformanceConverter
{
    public class PerfCategoryNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
            // not a member. A numeric string such as "99" parses to an unnamed value and lands in
            // the default branch.
            PerformanceManager.Enums.PerformanceCategory selectCategory = (PerformanceManager.Enums.PerformanceCategory)Enum.Parse(typeof(PerformanceManager.Enums.PerformanceCategory), (string)value);

            switch (selectCategory)
            {
                case PerformanceManager.Enums.PerformanceCategory.System:
                    return Application.Current.FindResource("PCFresh.PerformanceView.PerformanceCategory.System");

                case PerformanceManager.Enums.PerformanceCategory.SystemStart:
                    return Application.Current.FindResource("PCFresh.PerformanceView.PerformanceCategory.SystemStart");

                case PerformanceManager.Enums.PerformanceCategory.MemoryOptimization:
                    // MemoryOptimization uses the shorter resource key ending in Memory, not its
                    // member name.
                    return Application.Current.FindResource("PCFresh.PerformanceView.PerformanceCategory.Memory");

                case PerformanceManager.Enums.PerformanceCategory.Network:
                    return Application.Current.FindResource("PCFresh.PerformanceView.PerformanceCategory.Network");

                case PerformanceManager.Enums.PerformanceCategory.NTFS:
                    return Application.Current.FindResource("PCFresh.PerformanceView.PerformanceCategory.NTFS");
                
                case PerformanceManager.Enums.PerformanceCategory.Visualisation:
                    return Application.Current.FindResource("PCFresh.PerformanceView.PerformanceCategory.Visualisation");

                default:
                    // The fallback is a fixed English string rather than a resource lookup, so it
                    // is not localized.
                    return "Unknown";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
