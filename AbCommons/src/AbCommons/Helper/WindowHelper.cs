using System.Windows;

namespace AbCommons.Helper
{
    public static class WindowHelper
    {
        /// <summary>
        /// Sizes the window to its content: the size set before (the screens start at int.MaxValue) is dropped
        /// and the window takes the size the content asks for.
        /// </summary>
        public static void ResizeToContent(Window window, FrameworkElement content)
        {
            content.InvalidateMeasure();
            window.Width = double.NaN;
            window.Height = double.NaN;
            window.SizeToContent = SizeToContent.WidthAndHeight;
        }
    }
}
