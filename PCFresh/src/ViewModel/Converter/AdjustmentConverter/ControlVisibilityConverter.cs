/*
 * Chooses which interaction control a WPF template shows for an adjustment entry. The binding
 * passes the entry as the value and a control kind, "Button", "Checkmark" or "Combobox", as the
 * converter parameter. Convert returns Visible only when the entry's InteractionBehaviour matches
 * that kind, and Collapsed in every other case, so each control in the template binds with its own
 * parameter. ConvertBack throws NotSupportedException, so these bindings must stay one-way.
 */
using AdjustmentsManager.Model.Enum;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using AdjustEntry = AdjustmentsManager.Model.Entries;

namespace PCFresh.ViewModel.Converter.AdjustmentConverter
{
    public class ControlVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
        
            // Types are matched exactly with GetType, so a subclass of one of the three entry
            // types falls through to Collapsed. A null value throws here.
            if (value.GetType() == typeof(AdjustEntry.AdjustmentSimpleEntry))
            {
                // The parameter is compared case-sensitively and only after the behaviour has
                // matched. For example, a ClickButton entry with the parameter "button" gives
                // Collapsed.
                if (((AdjustEntry.AdjustmentSimpleEntry)value).InteractionBehaviour == InteractionBehaviour.ClickButton && ((string)parameter).Equals("Button"))
                {
                    return Visibility.Visible;
                }
                else if (((AdjustEntry.AdjustmentSimpleEntry)value).InteractionBehaviour == InteractionBehaviour.Checkmark && ((string)parameter).Equals("Checkmark"))
                {
                    return Visibility.Visible;
                }
                else if (((AdjustEntry.AdjustmentSimpleEntry)value).InteractionBehaviour == InteractionBehaviour.ComboBox && ((string)parameter).Equals("Combobox"))
                {
                    return Visibility.Visible;
                }
            }else if(value.GetType() == typeof(AdjustEntry.AdjustmentMultiEntry))
            {
                // Multi entries never become Visible for the "Combobox" parameter, because the
                // ComboBox branch below returns nothing and execution reaches Collapsed.
                if (((AdjustEntry.AdjustmentMultiEntry)value).InteractionBehaviour == InteractionBehaviour.ClickButton && ((string)parameter).Equals("Button"))
                {
                    return Visibility.Visible;
                }
                else if (((AdjustEntry.AdjustmentMultiEntry)value).InteractionBehaviour == InteractionBehaviour.Checkmark && ((string)parameter).Equals("Checkmark"))
                {
                    return Visibility.Visible;
                }
                else if (((AdjustEntry.AdjustmentMultiEntry)value).InteractionBehaviour == InteractionBehaviour.ComboBox && ((string)parameter).Equals("Combobox"))
                {
                    // not possible with multiEntry
                }

            }
            else if (value.GetType() == typeof(AdjustEntry.AdjustmentCombinedEntry))
            {
                // Combined entries follow the same rule as multi entries: only Button and
                // Checkmark can become Visible.
                if (((AdjustEntry.AdjustmentCombinedEntry)value).InteractionBehaviour == InteractionBehaviour.ClickButton && ((string)parameter).Equals("Button"))
                {
                    return Visibility.Visible;
                }
                else if (((AdjustEntry.AdjustmentCombinedEntry)value).InteractionBehaviour == InteractionBehaviour.Checkmark && ((string)parameter).Equals("Checkmark"))
                {
                    return Visibility.Visible;
                }
                else if (((AdjustEntry.AdjustmentCombinedEntry)value).InteractionBehaviour == InteractionBehaviour.ComboBox && ((string)parameter).Equals("Combobox"))
                {
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
