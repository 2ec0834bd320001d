/*
 * Code-behind for an icon control exposing the brush dependency properties Color and
 * MouseOverColor for hosting XAML to set, bind or style. Each stays null until assigned.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for Folder.xaml
    /// </summary>
    public partial class Folder : UserControl
    {
        /// <summary>
        /// The default is null, and the name "Color" passed here must equal the wrapper's name so
        /// XAML can resolve the property.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Brush), typeof(Folder), new UIPropertyMetadata(null));

        /// <summary>
        /// These attributes list the property under Common in the designer's property grid.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush Color
        {
            get { return (System.Windows.Media.Brush)GetValue(ColorProperty); }
            // Bindings and XAML parsing call SetValue directly rather than this setter, so logic
            // placed here would be skipped.
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// A second brush with a null default, stored separately from Color.
        /// </summary>
        public static DependencyProperty MouseOverColorProperty = DependencyProperty.Register("MouseOverColor", typeof(System.Windows.Media.Brush), typeof(Folder), new UIPropertyMetadata(null));

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush MouseOverColor
        {
            get { return (System.Windows.Media.Brush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        public Folder()
        {
            InitializeComponent();
        }
    }
}
