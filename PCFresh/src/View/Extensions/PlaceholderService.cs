/*
 * Shows hint content over an empty TextBox by means of PlaceholderAdorner. When PlaceholderContent
 * is first set on a TextBox, handlers are subscribed to its Loaded, mouse-capture and TextChanged
 * events. Each handler checks whether the text is empty, then adds or removes the adorner in the
 * control's adorner layer. Setting the content back to null unsubscribes the same handlers.
 * PlaceholderText is a plain stored string with no change callback.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
namespace PCFresh.View.Extensions
{
    public static class PlaceholderService
    {
        /// <summary>
        /// The change callback does the event wiring, and its value becomes the content shown by
        /// each new adorner.
        /// </summary>
        public static readonly DependencyProperty PlaceholderContentProperty = DependencyProperty
            .RegisterAttached(
                "PlaceholderContent",
                typeof(object),
                typeof(PlaceholderService),
                new FrameworkPropertyMetadata(null, PlaceholderTextChanged));

        public static readonly DependencyProperty PlaceholderTextProperty = DependencyProperty.RegisterAttached(
            "PlaceholderText",
            typeof(string),
            typeof(PlaceholderService),
            new PropertyMetadata(null));

        public static object GetPlaceholderContent(DependencyObject obj)
        {
            return obj.GetValue(PlaceholderContentProperty);
        }

        public static void SetPlaceholderContent(DependencyObject obj, object value)
        {
            obj.SetValue(PlaceholderContentProperty, value);
        }

        public static string GetPlaceholderText(DependencyObject obj)
        {
            return (string)obj.GetValue(PlaceholderTextProperty);
        }

        public static void SetPlaceholderText(DependencyObject obj, string value)
        {
            obj.SetValue(PlaceholderTextProperty, value);
        }

        private static void PlaceholderTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a TextBox gets handlers. A PasswordBox carrying the property is left without
            // any wiring by this callback.
            if (!(d is TextBox textBox))
                return;
            if (e.NewValue != null && e.OldValue == null)
            {
                // Handlers are added only when content is first set, so a change from one non-null
                // value to another does not subscribe twice.
                textBox.Loaded += InitControlPlaceholder;
                // A mouse capture, such as a click into an empty box, hides the hint. Losing
                // capture runs the same check as Loaded and shows the hint again if the box is
                // still empty.
                textBox.GotMouseCapture += InvalidateControlPlaceholder;
                textBox.LostMouseCapture += InitControlPlaceholder;
                textBox.TextChanged += TextChanged;
            }
            else if (e.NewValue == null)
            {
                // Removing a handler that was never added does nothing, so setting null on a box
                // that never had content is harmless.
                textBox.Loaded -= InitControlPlaceholder;
                textBox.GotMouseCapture -= InvalidateControlPlaceholder;
                textBox.LostMouseCapture -= InitControlPlaceholder;
                textBox.TextChanged -= TextChanged;
            }
        }

        private static bool ShouldShowPlaceholder(Control control)
        {
            // For a TextBox, both null and "" count as empty. A PasswordBox checks Password
            // instead, and any other control never shows a hint.
            if (control is TextBox textBox)
                return string.IsNullOrEmpty(textBox.Text);
            return control is PasswordBox passwordBox && string.IsNullOrEmpty(passwordBox.Password);
        }

        private static void InitControlPlaceholder(object sender, RoutedEventArgs e)
        {
            // This handler serves both Loaded and LostMouseCapture, and it adds a hint only when
            // the control is empty.
            if (!(sender is Control control) || !ShouldShowPlaceholder(control))
                return;
            ShowPlaceholder(control);
        }

        private static void InvalidateControlPlaceholder(object sender, MouseEventArgs e)
        {
            // The hint is removed only while the box is empty, because a non-empty box has already
            // lost its hint in TextChanged.
            if (!(sender is Control control) || !ShouldShowPlaceholder(control))
                return;
            RemovePlaceholder(control);
        }

        private static void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!(sender is TextBox control))
                return;
            // For example, typing "a" removes the hint, and deleting back to "" adds a fresh one.
            if (ShouldShowPlaceholder(control))
                ShowPlaceholder(control);
            else
                RemovePlaceholder(control);
        }

        private static void ShowPlaceholder(Control control)
        {
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(control);
            // There is no adorner layer before the control sits in a visual tree with an
            // AdornerDecorator, for example before Loaded. In that case nothing is shown, and the
            // Loaded handler tries again later.
            if (adornerLayer == null)
                return;
            // A hint already shown is removed first, so the box never holds more than one.
            RemovePlaceholder(control);
            adornerLayer.Add(new PlaceholderAdorner(control, GetPlaceholderContent(control)));
        }

        private static void RemovePlaceholder(Control control)
        {
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(control);
            // GetAdorners returns null when the control has no adorners, so an empty array stands
            // in. OfType skips adorners of other kinds on the same control.
            foreach (PlaceholderAdorner placeholderAdorner in (adornerLayer?.GetAdorners(control) ?? Array.Empty<PlaceholderAdorner>()).OfType<PlaceholderAdorner>())
            {
                placeholderAdorner.Visibility = Visibility.Hidden;
                adornerLayer?.Remove(placeholderAdorner);
            }
        }
    }
}
