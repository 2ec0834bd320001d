/*
 * Code-behind whose constructor loads the dialog's XAML-defined layout through
 * InitializeComponent, with no further logic in this part.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
namespace PCFresh.View.Dialogs
{
    /// <summary>
    /// Interaction logic for CloseDialog.xaml
    /// </summary>
    public partial class CloseDialog : UserControl
    {
        public CloseDialog()
        {
            this.InitializeComponent();
        }
    }
}
