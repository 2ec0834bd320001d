/*
 * Works like CategoryLiveTile but maps the Minitools, PowerNow and Adjustment categories to their
 * pages. Setting CategoryType creates the tile's view model, and a click walks up the visual tree
 * to the window to request the page change. The window is cast to MainWindow, and its DataContext
 * to MainViewModel, so the tile must sit inside such a window.
 */
using PCFresh.Model.Enums;
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;
using PCFresh.ViewModel.ViewModels.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PCFresh.View.Controls
{
    using View = PCFresh.ViewModel.ViewModels.View;

    public partial class CategoryOpenLiveTile : UserControl
    {
        private CategoryLiveTileViewModel context;

        public CategoryOpenLiveTile()
        {
            InitializeComponent();
        }

        public CategoryType CategoryType
        {
            get
            {
                return context.Type;
            }
            set
            {
                // A new view model is built on every assignment and set as the inner tile's
                // DataContext.
                context = new CategoryLiveTileViewModel(value);
                this.livetile.DataContext = context;
            }
        }

        /// <summary>
        /// Recursive ancestor search that returns the first visual parent of type T, or null when
        /// the tree runs out.
        /// </summary>
        public T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                //use recursion to proceed with next level
                return FindParent<T>(parentObject);
            }
        }

        private void GotoDestination(object sender, RoutedEventArgs e)
        {
            var parent = FindParent<Window>(this);
            View view = View.Services;
            // Any category not listed here, for example Service or Autorun, falls back to the
            // Services page.
            switch (CategoryType)
            {
                case CategoryType.Minitools:
                    view = View.MiniTools;
                    break;
                case CategoryType.PowerNow:
                    view = View.PowerNow;
                    break;
                case CategoryType.Adjustment:
                    view = View.Adjustments;
                    break;
            }
            ((MainViewModel)((MainWindow)parent).DataContext).InvokeViewChanged(view);
        }

    }
}
