/*
 * Renders one ContentPresenter with hint content on top of a Control. The presenter ignores hit
 * testing, takes the control's rendered size, and is shown only while the control itself is
 * visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Threading;
namespace PCFresh.View.Extensions
{
    /// <summary>
    /// Draws placeholder content over the adorned control, offset by its padding; the adorner
    /// already starts inside the control's margin.
    /// </summary>
    internal class PlaceholderAdorner : Adorner
    {
        private readonly ContentPresenter _contentPresenter;

        public PlaceholderAdorner(UIElement adornedElement, object placeholderContent)
            : base(adornedElement)
        {
            // The adorner ignores hit testing, so clicks and typing on the hint fall through to
            // the control beneath it.
            IsHitTestVisible = false;
            ContentPresenter contentPresenter = new ContentPresenter();
            contentPresenter.Content = placeholderContent;
            // For example, padding 2 gives a left offset of 2, whatever the margin.
            contentPresenter.Margin = new Thickness(AdornedControl.Padding.Left, AdornedControl.Padding.Top, 0.0, 0.0);
            _contentPresenter = contentPresenter;
            // The adorner's visibility follows the control's IsVisible. When IsVisible is false,
            // the converter yields Collapsed, so the hint never floats over a hidden box.
            SetBinding(VisibilityProperty, new Binding("IsVisible")
            {
                Source = adornedElement,
                Converter = new BooleanToVisibilityConverter()
            });
        }

        /// <summary>
        /// This cast throws if the adorned element is not a Control, so only controls can be
        /// adorned.
        /// </summary>
        public Control AdornedControl => (Control)AdornedElement;

        /// <summary>
        /// There is exactly one visual child, so GetVisualChild returns the presenter whatever
        /// index it is given.
        /// </summary>
        protected override int VisualChildrenCount => 1;

        protected override Size ArrangeOverride(Size finalSize)
        {
            _contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index) => _contentPresenter;

        protected override Size MeasureOverride(Size constraint)
        {
            // The presenter is sized to the control's rendered size rather than the layout
            // constraint, so the hint covers the control's area.
            _contentPresenter.Measure(AdornedControl.RenderSize);
            return AdornedControl.RenderSize;
        }
    }
}
