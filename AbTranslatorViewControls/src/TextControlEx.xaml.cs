/*
 * A WPF input control that binds its inner TextBox to the Input property through whatever
 * validation rule is assigned, and exposes that rule's error message through the
 * ErrorMessageBinding element. Setting ValidationRule triggers the change callback, which removes
 * the old rule's bindings and registered name before wiring the new rule. The rule is registered
 * in the control's name scope so an ElementName binding can read its ErrorMessage.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using AbCommons.ValidationRules;

namespace AbTranslator.View.Controls
{
    /// <summary>
    ///     Interaction logic for TextControlEx.xaml
    /// </summary>
    public partial class TextControlEx
    {
        /// <summary>
        /// Name scope key for the current rule, shared by RegisterName, UnregisterName and the
        /// ElementName binding on ErrorMessageBinding.
        /// </summary>
        private const string RuleName = "Rule";

        public static readonly DependencyProperty InputProperty = DependencyProperty.Register(
            nameof(Input),
            typeof(string),
            typeof(TextControlEx),
            new PropertyMetadata(null));

        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register(
            nameof(ErrorMessage),
            typeof(string),
            typeof(TextControlEx),
            new PropertyMetadata(null));

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            nameof(Watermark),
            typeof(string),
            typeof(TextControlEx),
            new PropertyMetadata(null));

        /// <summary>
        /// The NoRule default is a single instance shared by every control, and WPF does not run
        /// the change callback for a default value, so the bindings exist only after ValidationRule
        /// is set.
        /// </summary>
        public static readonly DependencyProperty ValidationRuleProperty = DependencyProperty.Register(
            nameof(ValidationRule),
            typeof(AbValidationRule),
            typeof(TextControlEx),
            new PropertyMetadata(
                new NoRule(),
                PropertyChangedCallback));

        public TextControlEx()
        {
            InitializeComponent();
            // Without this, SetFocus would return false because a non-focusable TextBox cannot
            // take keyboard focus.
            TextBox.Focusable = true;
        }

        public ValidationRule ValidationRule
        {
            get => (ValidationRule) GetValue(ValidationRuleProperty);
            set => SetValue(ValidationRuleProperty, value);
        }

        public string Watermark
        {
            get => (string) GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        public string ErrorMessage
        {
            get => (string) GetValue(ErrorMessageProperty);
            set => SetValue(ErrorMessageProperty, value);
        }

        public string Input
        {
            get => (string) GetValue(InputProperty);
            set => SetValue(InputProperty, value);
        }

        private static void PropertyChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (!(dependencyObject is TextControlEx control))
            {
                return; // dependencyObject == null
            }

            // Only ValidationRuleProperty registers this callback, but the name check keeps other
            // properties out if they later share it.
            if (dependencyPropertyChangedEventArgs.Property.Name == nameof(ValidationRule))
            {
                // Darf ein senderseits "NULL"-Wert annehmen, wird aber gleichwohl erwartet! //
                var oldValue = dependencyPropertyChangedEventArgs.OldValue as AbValidationRule;
                var newValue = dependencyPropertyChangedEventArgs.NewValue as AbValidationRule;

                // Captured before unregistering so a new rule without a message can inherit it.
                var defaultErrorMessage = oldValue?.ErrorMessage;
                if (oldValue != null)
                {
                    // RegisterName throws if the name is already in this scope, so the old
                    // registration must go before the new one is added.
                    control.UnregisterName(RuleName);
                    BindingOperations.ClearBinding(control.TextBox, TextBox.TextProperty);
                    BindingOperations.ClearBinding(control.ErrorMessageBinding,
                        AbCommons.Bindings.ExtendedBinding.TargetProperty);
                }

                if (newValue != null)
                {
                    // Verhinderung von Überschreibung durch "NULL"-Werte! "NULL"-Werte werden zu keinem Zeitpunkt gebunden. //
                    if (string.IsNullOrWhiteSpace(newValue.ErrorMessage))
                    {
                        newValue.ErrorMessage = defaultErrorMessage;
                    }

                    control.RegisterName(RuleName, newValue);
                    var binding = new Binding
                    {
                        Path = new PropertyPath(nameof(Input)),
                        Mode = BindingMode.TwoWay
                    };
                    binding.ValidationRules.Add(newValue);
                    // Replaces the binding cleared above, so validation runs through exactly one
                    // rule.
                    BindingOperations.SetBinding(control.TextBox, TextBox.TextProperty, binding);

                    var errorMessageBinding = new Binding
                    {
                        ElementName = RuleName,
                        Path = new PropertyPath(nameof(ErrorMessage))
                    };
                    // ErrorMessageBinding then tracks the registered rule's ErrorMessage by name,
                    // so a message changed on the rule shows up there.
                    BindingOperations.SetBinding(
                        control.ErrorMessageBinding,
                        AbCommons.Bindings.ExtendedBinding.TargetProperty,
                        errorMessageBinding);
                }
            }
        }

        /// <summary>
        /// Returns true only if the inner TextBox actually received keyboard focus.
        /// </summary>
        public bool SetFocus()
        {
            return TextBox.Focus();
        }
    }
}
