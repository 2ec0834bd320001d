/*
 * Maps a performance category to an icon DataTemplate looked up by key in the application's
 * resources, for use in WPF bindings. Only the forward direction works, so bindings using it must
 * be one-way.
 */
using PerformanceManager.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PCFresh.ViewModel.Converter.PerformanceConverter
{
    [ValueConversion(typeof(PerformanceCategory), typeof(DataTemplate))]
    class CategoryToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or not a PerformanceCategory.
            switch ((PerformanceCategory)value)
            {
                case PerformanceCategory.System:
                    // FindResource throws when the key is missing, while a resource of another
                    // type becomes null through the as cast.
                    return Application.Current.FindResource("SystemCategoryIcon") as DataTemplate;
                case PerformanceCategory.SystemStart:
                    return Application.Current.FindResource("SystemStartCategoryIcon") as DataTemplate;
                case PerformanceCategory.Network:
                    return Application.Current.FindResource("NetworkCategoryIcon") as DataTemplate;
                case PerformanceCategory.Ntfs:
                    return Application.Current.FindResource("NtfsCategoryIcon") as DataTemplate;
                case PerformanceCategory.Memory:
                    return Application.Current.FindResource("MemoryCategoryIcon") as DataTemplate;
                case PerformanceCategory.Visualisation:
                    return Application.Current.FindResource("VisualisationCategoryIcon") as DataTemplate;
                default:
                    break;
            }

            // Any category without a case gets no icon.
            return null;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
