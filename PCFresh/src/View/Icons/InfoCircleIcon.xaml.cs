using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for InfoCircleIcon.xaml
    /// </summary>
    public partial class InfoCircleIcon : UserControl
    {
        /// <summary>
        /// This icon defines no Color or MouseOverColor property, unlike most icons here.
        /// </summary>
        public InfoCircleIcon()
        {
            InitializeComponent();
        }
    }
}
