/*
 * Code-behind for the hardware information control. It only loads its XAML-defined content and
 * adds no behaviour in code.
 */
namespace PCFresh.View.Controls.SystemInformation
{
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaktionslogik für HardwareInformationControl.xaml
    /// </summary>
    public partial class HardwareInformationControl : UserControl
    {
        public HardwareInformationControl()
        {
            this.InitializeComponent();
        }
    }
}
