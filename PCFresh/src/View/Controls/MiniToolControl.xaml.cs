/*
 * A mini-tool button whose Icon, Title and Action are dependency properties that can be set from
 * XAML or through bindings. On a click it identifies the tool by comparing Title with strings
 * looked up from the application's resources, and maps the match to a page that the main window's
 * view model is asked to show. One tool instead starts an external executable and then goes back
 * to the mini-tools page, or to the error page if the launch throws. A title that matches none of
 * the resources leaves the view unchanged.
 */
using MinoDor;
using AbLog.Commons;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PCFresh.View.Windows;
using PCFresh.ViewModel.ViewModels;
using System.Diagnostics;

namespace PCFresh.View.Controls
{
    using View = PCFresh.ViewModel.ViewModels.View;

    public partial class MiniToolControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so each property starts as null until XAML or a binding
        /// sets it.
        /// </summary>
        public static readonly DependencyProperty IconProperty
     = DependencyProperty.Register("Icon", typeof(string), typeof(MiniToolControl));

        public static readonly DependencyProperty TitleProperty
     = DependencyProperty.Register("Title", typeof(string), typeof(MiniToolControl));

        public static readonly DependencyProperty ActionProperty
     = DependencyProperty.Register("Action", typeof(ICommand), typeof(MiniToolControl));

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public ICommand Action
        {
            get { return (ICommand)GetValue(ActionProperty); }
            set { SetValue(ActionProperty, value); }
        }

        public MiniToolControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Walks up the visual tree one parent at a time and returns the nearest ancestor of type
        /// T, or null if the root is reached first.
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
            // Title comes back as object, so each Equals call below compares it with the resource
            // text by string value, not by reference.
            var title = GetValue(TitleProperty);
            View view = View.Services;
            // Resources are looked up on every click, so the comparison uses whatever strings are
            // loaded at that moment; FindResource throws if a key is missing.
            if (title.Equals(Application.Current.FindResource("PCFresh.Minitools.Title.Systeminfo") as string))
            {
                view = View.SystemInformation;
            }
            else if (title.Equals(Application.Current.FindResource("PCFresh.Minitools.Title.OpenWithList") as string))
            {
                view = View.OpenWithList;
            }
            else if (title.Equals(Application.Current.FindResource("PCFresh.Minitools.Title.SpaceConsumption") as string))
            {
                // The executable path is built under the CommonApplicationData special folder
                // instead of next to this application.
                var path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Obrotia\\PCFresh\\Program\\FolderVisualizer\\FolderVisualizer.exe";
                try
                {
                    // Process.Start does not wait for the tool to exit; the app simply returns to
                    // the mini-tools page.
                    Process.Start(path);
                    view = View.MiniTools;
                }
                catch (Exception ex)
                {
                    // Launch failures, such as a missing file, are logged together with the path
                    // and turned into navigation to the error page instead of being passed on.
                    AbstractApplication.Log.Error(ex.Message + ": " + path);
                    view = View.ErrorPage;
                }                
            }
            else if (title.Equals(Application.Current.FindResource("PCFresh.Minitools.Title.Assistant") as string))
            {
                view = View.Assistant;
            }
            else if (title.Equals(Application.Current.FindResource("PCFresh.Minitools.Title.MemoryOptimization") as string))
            {
                view = View.MemoryOptimization;
            }
            else if (title.Equals(Application.Current.FindResource("PCFresh.Minitools.Title.ExplorerEditor") as string))
            {
                view = View.ExplorerEditor;
            }
            else return;

            ((MainViewModel)((MainWindow)parent).DataContext).InvokeViewChanged(view);
        }
    }
}
