/*
 * Code-behind whose constructor builds the backup-deletion dialog from its XAML markup by calling
 * InitializeComponent, with nothing else added here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
namespace PCFresh.View.Dialogs
{
    /// <summary>
    /// Interaction logic for DeleteBackupDialog.xaml
    /// </summary>
    public partial class DeleteBackupDialog : UserControl
    {
        public DeleteBackupDialog()
        {
            this.InitializeComponent();
        }
    }
}
