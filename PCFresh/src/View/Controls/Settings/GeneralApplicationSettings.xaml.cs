/*
 * Code-behind for the general application settings control. It only loads the XAML-defined
 * content.
 */
namespace PCFresh.View.Controls.Settings
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für GeneralApplicationSettings.xaml
    /// </summary>
    public partial class GeneralApplicationSettings : UserControl
    {
        public GeneralApplicationSettings()
        {
            this.InitializeComponent();
        }
    }
}
