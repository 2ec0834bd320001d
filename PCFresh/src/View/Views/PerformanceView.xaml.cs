/*
 * Redirects mouse-wheel scrolling over the performance page's category list to the element that
 * contains the list, so the surrounding area scrolls instead of the list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AbCommons.Extensions;
using AbCommons.Helper;
using PCFresh.Helper;
using PCFresh.ViewModel.ViewModels.Controls.SystemInformationViewModel;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interaction logic for PerformanceView.xaml
    /// </summary>
    public partial class PerformanceView
    {
        #region [Constructor]

        public PerformanceView()
        {
            this.InitializeComponent();
            // The handler runs in the tunneling preview phase. It marks the original event handled
            // so the ListView never scrolls itself, then builds a new MouseWheelEvent with the
            // same device, timestamp and delta.
            this.CategoryList.PreviewMouseWheel += new MouseWheelEventHandler((sender, e) =>
            {
                if (!e.Handled)
                {
                    e.Handled = true;
                    var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = MouseWheelEvent, Source = sender };

                    // Parent is the list's logical parent. If that parent is not a UIElement, the
                    // wheel input is swallowed and nothing scrolls.
                    if (sender.As<ListView>().Parent is UIElement parent)
                    {
                        parent.RaiseEvent(eventArg);
                    }
                }
            });
        }
        #endregion
    }
}
