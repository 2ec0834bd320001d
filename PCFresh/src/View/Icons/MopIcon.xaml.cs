using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for MopIcon.xaml
    /// </summary>
    public partial class MopIcon : UserControl
    {
        /// <summary>
        /// This icon defines no Color or MouseOverColor property, unlike most icons here.
        /// </summary>
        public MopIcon()
        {
            InitializeComponent();
        }
    }
}
