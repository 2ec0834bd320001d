/*
 * Code-behind for an icon control with two brush dependency properties, Color and MouseOverColor,
 * which hosting XAML can set, bind or style. Until then both are null.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for Dienste.xaml
    /// </summary>
    public partial class Dienste : UserControl
    {
        /// <summary>
        /// Registered with a null default under "Color", which must match the CLR property name for
        /// XAML to find it.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Brush), typeof(Dienste), new UIPropertyMetadata(null));

        /// <summary>
        /// These attributes make the property visible in the designer under Common.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush Color
        {
            get { return (System.Windows.Media.Brush)GetValue(ColorProperty); }
            // SetValue is called directly by bindings and the XAML loader, so this setter is not
            // always run and should hold no extra logic.
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// A separate brush value with a null default.
        /// </summary>
        public static DependencyProperty MouseOverColorProperty = DependencyProperty.Register("MouseOverColor", typeof(System.Windows.Media.Brush), typeof(Dienste), new UIPropertyMetadata(null));

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush MouseOverColor
        {
            get { return (System.Windows.Media.Brush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        public Dienste()
        {
            InitializeComponent();
        }
    }
}
