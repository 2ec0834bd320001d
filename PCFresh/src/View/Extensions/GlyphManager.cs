/*
 * Declares an attached property typed as object, so an element of any type can hold an arbitrary
 * glyph value, such as a template, an element or a string. Its default is null. XAML reaches it
 * through the static GetGlyphTemplate and SetGlyphTemplate accessors.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
namespace PCFresh.View.Extensions
{
    public static class GlyphManager
    {
        /// <summary>
        /// Typing the property as object lets the stored value be of any kind. An element with no
        /// value set returns null.
        /// </summary>
        public static readonly DependencyProperty GlyphTemplateProperty =
                                         DependencyProperty.RegisterAttached(
                                                     "GlyphTemplate",
                                                     typeof(object),
                                                     typeof(GlyphManager),
                                                     new PropertyMetadata(null));

        public static object GetGlyphTemplate(DependencyObject obj)
        {
            return obj.GetValue(GlyphTemplateProperty);
        }

        public static void SetGlyphTemplate(DependencyObject obj, object value)
        {
            obj.SetValue(GlyphTemplateProperty, value);
        }
    }
}
