/*
 * Defines an attached boolean property, IsInProgress, with a default of false. XAML can set it on
 * any DependencyObject through the static Get/Set accessor pair.
 */
namespace PCFresh.View.Controls.LiveTiles
{
    using System.Windows;

    public class LiveTilesHelper
    {
        /// <summary>
        /// The name "IsInProgress" must match the GetIsInProgress/SetIsInProgress accessor names so
        /// that XAML can resolve the attached property.
        /// </summary>
        public static readonly DependencyProperty IsInProgressProperty =
            DependencyProperty.RegisterAttached("IsInProgress", typeof(bool), typeof(LiveTilesHelper), new PropertyMetadata(false));

        public static bool GetIsInProgress(DependencyObject obj)
        {
            // The unboxing cast holds because the property is registered as bool with a bool
            // default.
            return (bool)obj.GetValue(IsInProgressProperty);
        }

        public static void SetIsInProgress(DependencyObject obj, bool value)
        {
            obj.SetValue(IsInProgressProperty, value);
        }
    }
}
