using System.Windows.Controls;

namespace AbCommons.ValidationRules
{
    /// <summary>
    /// A validation rule that carries the message to show when the input is not valid.
    /// </summary>
    public abstract class AbValidationRule : ValidationRule
    {
        public string ErrorMessage { get; set; }
    }
}
