using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace AbCommons.Helper
{
    public static class ViewHelper
    {
        /// <summary>
        /// The nearest ancestor of the type in the visual tree, starting at the visual parent; null when there is none.
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject child) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }

        /// <summary>
        /// The visual children of the type, with their descendants too when <paramref name="recursive"/> is set.
        /// </summary>
        public static IEnumerable<T> GetVisualChildren<T>(this DependencyObject parent, bool recursive) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                {
                    yield return found;
                }

                if (recursive)
                {
                    foreach (var descendant in GetVisualChildren<T>(child, true))
                    {
                        yield return descendant;
                    }
                }
            }
        }
    }
}
