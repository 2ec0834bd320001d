/*
 * Empty trash icon control; all of its content comes from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    public partial class trash : UserControl
    {
        public trash()
        {
            InitializeComponent();
        }
    }
}
