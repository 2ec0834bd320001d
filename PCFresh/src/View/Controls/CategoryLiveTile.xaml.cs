/*
 * A tile control that, given a category, creates its own view model for the inner tile and, when
 * clicked, asks the main window's view model to switch to the matching page. The CategoryType
 * setter is the only place the view model is created, so it has to be assigned before the getter
 * or the click handler runs. The click handler finds the hosting window by walking up the visual
 * tree with FindParent.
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

    public partial class CategoryLiveTile : UserControl
    {
        private CategoryLiveTileViewModel context;

        public CategoryLiveTile()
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
                // Each assignment builds a new view model instead of changing the old one, and
                // hands it to the inner livetile element so that its bindings read from the new
                // instance.
                context = new CategoryLiveTileViewModel(value);
                this.livetile.DataContext = context;
            }
        }

        /// <summary>
        /// Checks one visual parent per call until it meets an element of type T, and returns that
        /// nearest ancestor; the child itself is never tested, and null is returned once the root
        /// has no parent.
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
            // Categories without a case here, such as Minitools or Adjustment, keep the Services
            // default set just above.
            switch (CategoryType)
            {
                case CategoryType.Service:
                    view = View.Services;
                    break;
                case CategoryType.Autorun:
                    view = View.Autorun;
                    break;
                case CategoryType.Performance:
                    view = View.Performance;
                    break;
                case CategoryType.PowerNow:
                    view = View.PowerNow;
                    break;
            }
            ((MainViewModel)((MainWindow)parent).DataContext).InvokeViewChanged(view);
        }

    }
}
