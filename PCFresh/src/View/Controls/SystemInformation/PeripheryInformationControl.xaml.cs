/*
 * Code-behind for the periphery information control. It only loads its XAML-defined content, with
 * no logic of its own.
 */
namespace PCFresh.View.Controls.SystemInformation
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für PeripheryInformationControl.xaml
    /// </summary>
    public partial class PeripheryInformationControl : UserControl
    {
        public PeripheryInformationControl()
        {
            this.InitializeComponent();
        }
    }
}
