/*
 * Code-behind for an icon control with two brush dependency properties, Color and MouseOverColor,
 * which hosting XAML can assign, bind or style. Each is null until a host sets it.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for Leistung.xaml
    /// </summary>
    public partial class Leistung : UserControl
    {
        /// <summary>
        /// The registration uses a null default and the name "Color", which has to match the CLR
        /// property for XAML to find it.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Brush), typeof(Leistung), new UIPropertyMetadata(null));

        /// <summary>
        /// These attributes let the designer show the property under Common.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush Color
        {
            get { return (System.Windows.Media.Brush)GetValue(ColorProperty); }
            // Bindings and the XAML loader call SetValue directly and skip this setter, so
            // anything added here would not always run.
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// A second brush, null by default and independent of Color.
        /// </summary>
        public static DependencyProperty MouseOverColorProperty = DependencyProperty.Register("MouseOverColor", typeof(System.Windows.Media.Brush), typeof(Leistung), new UIPropertyMetadata(null));

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush MouseOverColor
        {
            get { return (System.Windows.Media.Brush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        public Leistung()
        {
            InitializeComponent();
        }
    }
}
