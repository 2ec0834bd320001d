/*
 * Code-behind for an icon control that adds brush dependency properties Color and MouseOverColor
 * for hosting XAML to set, bind or style. Neither has a brush until one is given.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for Info.xaml
    /// </summary>
    public partial class Info : UserControl
    {
        /// <summary>
        /// Null by default, and registered as "Color", which must match the wrapper's name for XAML
        /// resolution.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Brush), typeof(Info), new UIPropertyMetadata(null));

        /// <summary>
        /// These attributes list the property in the designer's property grid under Common.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush Color
        {
            get { return (System.Windows.Media.Brush)GetValue(ColorProperty); }
            // Since bindings and XAML call SetValue directly, this setter is skipped in those
            // paths and should hold no other logic.
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// A separate brush, also null until assigned.
        /// </summary>
        public static DependencyProperty MouseOverColorProperty = DependencyProperty.Register("MouseOverColor", typeof(System.Windows.Media.Brush), typeof(Info), new UIPropertyMetadata(null));

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush MouseOverColor
        {
            get { return (System.Windows.Media.Brush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        public Info()
        {
            InitializeComponent();
        }
    }
}
