using System.Windows;

namespace AbCommons.Bindings
{
    /// <summary>
    /// An element with one bindable value, Target, that relays a binding to a place in a control's tree where it
    /// can be reached by name.
    /// </summary>
    public class ExtendedBinding : FrameworkElement
    {
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(
            "Target",
            typeof(object),
            typeof(ExtendedBinding),
            new PropertyMetadata(null));
    }
}
