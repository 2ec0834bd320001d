/*
 * Code-behind for an icon control that declares the brush dependency properties Color and
 * MouseOverColor, so hosting XAML can set, bind or style them. Both remain null until a brush is
 * supplied.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for Memoryoptimization.xaml
    /// </summary>
    public partial class Memoryoptimization : UserControl
    {
        /// <summary>
        /// Registered with a null default under the name "Color"; that name must match the wrapper
        /// property for XAML to resolve it.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Brush), typeof(Memoryoptimization), new UIPropertyMetadata(null));

        /// <summary>
        /// These attributes show the property in the designer's property grid within Common.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush Color
        {
            get { return (System.Windows.Media.Brush)GetValue(ColorProperty); }
            // The XAML loader and bindings use SetValue directly, bypassing this setter, so extra
            // logic here would be skipped.
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// A separate brush with a null default, not tied to Color.
        /// </summary>
        public static DependencyProperty MouseOverColorProperty = DependencyProperty.Register("MouseOverColor", typeof(System.Windows.Media.Brush), typeof(Memoryoptimization), new UIPropertyMetadata(null));

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush MouseOverColor
        {
            get { return (System.Windows.Media.Brush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        public Memoryoptimization()
        {
            InitializeComponent();
        }
    }
}
