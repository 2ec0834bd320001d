/*
 * Code-behind for the computer information control. It only loads its XAML-defined content, with
 * no logic of its own.
 */
namespace PCFresh.View.Controls.SystemInformation
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für ComputerInformationControl.xaml
    /// </summary>
    public partial class ComputerInformationControl : UserControl
    {
        public ComputerInformationControl()
        {
            this.InitializeComponent();
        }
    }
}
