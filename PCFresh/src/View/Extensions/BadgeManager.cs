/*
 * Declares a boolean attached property that an element of any type can carry. Its value is false
 * until set. It is read and written through the static GetShowBadge and SetShowBadge pair, which
 * XAML uses for attached-property syntax.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
namespace PCFresh.View.Extensions
{
    public static class BadgeManager
    {
        /// <summary>
        /// Attached registration stores the flag on whichever DependencyObject it is set on, with
        /// false as the default value.
        /// </summary>
        public static readonly DependencyProperty ShowBadgeProperty =
                                         DependencyProperty.RegisterAttached(
                                                     "ShowBadge",
                                                     typeof(bool),
                                                     typeof(BadgeManager),
                                                     new PropertyMetadata(false));

        public static bool GetShowBadge(DependencyObject obj)
        {
            // The unboxing cast cannot fail, because the property is registered as bool with a
            // bool default.
            return (bool)obj.GetValue(ShowBadgeProperty);
        }

        public static void SetShowBadge(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowBadgeProperty, value);
        }
    }
}
