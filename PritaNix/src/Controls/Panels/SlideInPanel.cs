using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PritaNix.Controls.Panels
{
    /// <summary>
    /// Holds pages and shows one at a time: the first child that is visible fills the panel, the others get no room.
    /// A page is brought in by making it visible (and the one before it collapsed).
    /// </summary>
    public class SlideInPanel : Panel
    {
        private UIElement ShownPage => InternalChildren.OfType<UIElement>().FirstOrDefault(c => c.Visibility == Visibility.Visible);

        protected override Size MeasureOverride(Size availableSize)
        {
            var page = ShownPage;
            if (page == null)
            {
                return new Size();
            }

            page.Measure(availableSize);
            return page.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var page = ShownPage;
            foreach (UIElement child in InternalChildren)
            {
                child.Arrange(child == page ? new Rect(finalSize) : new Rect());
            }

            return finalSize;
        }
    }
}
