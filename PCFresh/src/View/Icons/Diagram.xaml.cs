/*
 * Code-behind for an icon control that declares two brush dependency properties, Color and
 * MouseOverColor, open to setting, binding and styling from hosting XAML. Both default to null.
 */
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Icons
{
    /// <summary>
    /// Interaction logic for Diagram.xaml
    /// </summary>
    public partial class Diagram : UserControl
    {
        /// <summary>
        /// The null default means no brush applies until one is assigned, and the registered name
        /// "Color" must equal the wrapper's name.
        /// </summary>
        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Brush), typeof(Diagram), new UIPropertyMetadata(null));

        /// <summary>
        /// These attributes place the property in the designer's Common category.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush Color
        {
            get { return (System.Windows.Media.Brush)GetValue(ColorProperty); }
            // WPF's XAML loader and bindings write through SetValue directly, skipping this
            // setter, so extra code here would not always run.
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// The default is null and the value is kept apart from Color.
        /// </summary>
        public static DependencyProperty MouseOverColorProperty = DependencyProperty.Register("MouseOverColor", typeof(System.Windows.Media.Brush), typeof(Diagram), new UIPropertyMetadata(null));

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public System.Windows.Media.Brush MouseOverColor
        {
            get { return (System.Windows.Media.Brush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        public Diagram()
        {
            InitializeComponent();
        }
    }
}
