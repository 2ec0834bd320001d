/*
 * Code-behind for an icon control declaring two brush dependency properties, Color and
 * MouseOverColor, that hosting XAML may set, bind or style. Both start as null.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for Hdd.xaml
    /// </summary>
    public partial class Hdd : UserControl
    {
        /// <summary>
        /// Registered as "Color" with a null default; the string has to match the CLR wrapper's
        /// name for XAML to use it.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Brush), typeof(Hdd), new UIPropertyMetadata(null));

        /// <summary>
        /// These attributes expose the property in the designer under the Common category.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush Color
        {
            get { return (System.Windows.Media.Brush)GetValue(ColorProperty); }
            // The XAML loader and bindings go straight to SetValue, so this setter is bypassed and
            // should stay a plain pass-through.
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Held independently of Color and null by default.
        /// </summary>
        public static DependencyProperty MouseOverColorProperty = DependencyProperty.Register("MouseOverColor", typeof(System.Windows.Media.Brush), typeof(Hdd), new UIPropertyMetadata(null));

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush MouseOverColor
        {
            get { return (System.Windows.Media.Brush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        public Hdd()
        {
            InitializeComponent();
        }
    }
}
