/*
 * Code-behind for a settings view that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace MinoDor.View.Controls.Settings
{
    public partial class VersionInformationSettingsControl
    {
        public VersionInformationSettingsControl()
        {
            InitializeComponent();
        }
    }
}
