/*
 * Code-behind for an icon control that declares the brush dependency properties Color and
 * MouseOverColor, letting hosting XAML set, bind or style them. Neither has a value until a host
 * assigns one.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for Backupicon.xaml
    /// </summary>
    public partial class Backupicon : UserControl
    {
        /// <summary>
        /// Its default is null, and the string "Color" must match the wrapper property's name for
        /// XAML lookup to work.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Brush), typeof(Backupicon), new UIPropertyMetadata(null));

        /// <summary>
        /// These attributes show the property in the designer's property grid under Common.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush Color
        {
            get { return (System.Windows.Media.Brush)GetValue(ColorProperty); }
            // Bindings and the XAML loader call SetValue themselves, bypassing this setter, so
            // keep it free of extra logic.
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// A second brush, defaulting to null and set independently of Color.
        /// </summary>
        public static DependencyProperty MouseOverColorProperty = DependencyProperty.Register("MouseOverColor", typeof(System.Windows.Media.Brush), typeof(Backupicon), new UIPropertyMetadata(null));

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush MouseOverColor
        {
            get { return (System.Windows.Media.Brush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        public Backupicon()
        {
            InitializeComponent();
        }
    }
}
