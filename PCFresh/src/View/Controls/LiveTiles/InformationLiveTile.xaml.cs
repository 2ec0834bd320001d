/*
 * Code-behind for a tile whose routed-event handler finds the hosting window and asks its
 * MainViewModel to show the SystemInformation view.
 */
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PCFresh.View.Controls.LiveTiles
{
    /// <summary>
    /// Interaction logic for InformationLiveTile.xaml
    /// </summary>
    public partial class InformationLiveTile : UserControl
    {
        public InformationLiveTile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Walks up the visual tree one parent at a time, never testing child itself, and yields
        /// null when no ancestor is a T.
        /// </summary>
        public T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null)
                return null;

            if (parentObject is T)
                return (T)parentObject;
            return FindParent<T>(parentObject);
        }

        private void GotoDestination(object sender, RoutedEventArgs e)
        {
            // A null window, a non-MainWindow or another DataContext type makes the casts below
            // throw.
            var window = FindParent<Window>(this);
            var view = PCFresh.ViewModel.ViewModels.View.SystemInformation;

            ((MainViewModel)((MainWindow)window).DataContext).InvokeViewChanged(view, false);
        }
    }
}
