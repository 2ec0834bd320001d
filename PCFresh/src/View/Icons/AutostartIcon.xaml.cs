/*
 * Code-behind for an icon control that declares two brush dependency properties, Color and
 * MouseOverColor, so hosting XAML can set, bind or style them. Both stay null until a host
 * supplies a brush.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for AutostartIcon.xaml
    /// </summary>
    public partial class AutostartIcon : UserControl
    {
        /// <summary>
        /// Registered as "Color" with a null default; the registered name must match the CLR
        /// wrapper below for XAML to resolve it.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Brush), typeof(AutostartIcon), new UIPropertyMetadata(null));

        /// <summary>
        /// These attributes list the property in the designer's property grid under the Common
        /// category.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush Color
        {
            get { return (System.Windows.Media.Brush)GetValue(ColorProperty); }
            // XAML loading and bindings call SetValue directly, not this setter, so any logic
            // added here would be skipped.
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// A separate brush with its own null default, stored independently of Color.
        /// </summary>
        public static DependencyProperty MouseOverColorProperty = DependencyProperty.Register("MouseOverColor", typeof(System.Windows.Media.Brush), typeof(AutostartIcon), new UIPropertyMetadata(null));

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush MouseOverColor
        {
            get { return (System.Windows.Media.Brush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        public AutostartIcon()
        {
            InitializeComponent();
        }
    }
}
