/*
 * Loads the error page layout declared in its XAML and defines no behavior beyond that.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Views
{
    /// <summary>
    /// Interaction logic for ErrorPageView.xaml
    /// </summary>
    public partial class ErrorPageView
    {
        #region Constructor

        public ErrorPageView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
