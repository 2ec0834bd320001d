using System.Globalization;
using System.Windows.Controls;

namespace AbCommons.ValidationRules
{
    /// <summary>
    /// The rule for inputs that need no check: every value is valid.
    /// </summary>
    public class NoRule : AbValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return ValidationResult.ValidResult;
        }
    }
}
