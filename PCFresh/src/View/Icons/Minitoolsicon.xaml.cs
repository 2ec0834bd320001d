/*
 * Code-behind for an icon control declaring two brush dependency properties, Color and
 * MouseOverColor, which hosting XAML may set, bind or style. Their defaults are null.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for Minitoolsicon.xaml
    /// </summary>
    public partial class Minitoolsicon : UserControl
    {
        /// <summary>
        /// No brush applies until a host assigns one, and the registered name "Color" must equal
        /// the wrapper's name for XAML lookup.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Brush), typeof(Minitoolsicon), new UIPropertyMetadata(null));

        /// <summary>
        /// These attributes place the property under Common in the designer's property grid.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush Color
        {
            get { return (System.Windows.Media.Brush)GetValue(ColorProperty); }
            // Bindings and XAML parsing write through SetValue directly, so this setter is not
            // always called and should only forward the value.
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// A second brush, null by default and stored apart from Color.
        /// </summary>
        public static DependencyProperty MouseOverColorProperty = DependencyProperty.Register("MouseOverColor", typeof(System.Windows.Media.Brush), typeof(Minitoolsicon), new UIPropertyMetadata(null));

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush MouseOverColor
        {
            get { return (System.Windows.Media.Brush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        public Minitoolsicon()
        {
            InitializeComponent();
        }
    }
}
