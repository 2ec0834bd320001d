/*
 * Code-behind for an icon control with a single brush dependency property, Color, which hosting
 * XAML can set, bind or style, and which starts as null.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for PinIcon.xaml
    /// </summary>
    public partial class PinIcon : UserControl
    {
        /// <summary>
        /// The registered name "Color" must match the wrapper below for XAML to resolve it; there
        /// is no hover brush on this control.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Brush), typeof(PinIcon), new UIPropertyMetadata(null));

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush Color
        {
            get { return (System.Windows.Media.Brush)GetValue(ColorProperty); }
            // Bindings and the XAML loader call SetValue directly, skipping this setter, so keep
            // extra logic out of it.
            set { SetValue(ColorProperty, value); }
        }

        public PinIcon()
        {
            InitializeComponent();
        }
    }
}
