/*
 * Maps a toggle button's IsChecked, IsEnabled, IsPressed and IsMouseOver onto one of twelve names
 * in the CompoundStates group. The controls in this namespace call UpdateVisualStates as an
 * extension after each relevant event, and GoToCommonState turns the chosen check state into one
 * final VisualStateManager call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PCFresh.View.Controls
{
    internal static class ToggleButtonHelper
    {
        public const string CompoundStatesGroup = "CompoundStates";

        public const string UncheckedNormal = "UncheckedNormal";
        public const string UncheckedHover = "UncheckedHover";
        public const string UncheckedDisabled = "UncheckedDisabled";
        public const string UncheckedPressed = "UncheckedPressed";

        public const string CheckedNormal = "CheckedNormal";
        public const string CheckedHover = "CheckedHover";
        public const string CheckedDisabled = "CheckedDisabled";
        public const string CheckedPressed = "CheckedPressed";

        public const string IndeterminateNormal = "IndeterminateNormal";
        public const string IndeterminateHover = "IndeterminateHover";
        public const string IndeterminateDisabled = "IndeterminateDisabled";
        public const string IndeterminatePressed = "IndeterminatePressed";

        /// <summary>
        /// True selects the Checked set, false the Unchecked set, and null (three-state
        /// indeterminate) the Indeterminate set; the chosen four names are then narrowed by
        /// interaction state.
        /// </summary>
        public static void UpdateVisualStates( this ToggleButton toggleButton, bool useTransitions )
        {
            bool? isChecked = toggleButton.IsChecked;

            if ( isChecked == false )
            {
                GoToCommonState( toggleButton, UncheckedDisabled, UncheckedPressed, UncheckedHover, UncheckedNormal, useTransitions );
            }
            else if ( isChecked == true )
            {
                GoToCommonState( toggleButton, CheckedDisabled, CheckedPressed, CheckedHover, CheckedNormal, useTransitions );
            }
            else
            {
                GoToCommonState( toggleButton, IndeterminateDisabled, IndeterminatePressed, IndeterminateHover, IndeterminateNormal, useTransitions );
            }
        }

        public static bool GoToCommonState( ToggleButton toggleButton, string disabledState, string pressedState, string hoverState, string normalState, bool useTransitions )
        {
            // Checks run in priority order: disabled beats pressed, pressed beats hover, hover
            // beats normal. For example, an enabled, checked button that is pressed with the mouse
            // over it goes to CheckedPressed.
            if ( !toggleButton.IsEnabled )
            {
                return VisualStateManager.GoToState( toggleButton, disabledState, useTransitions );
            }

            if ( toggleButton.IsPressed )
            {
                return VisualStateManager.GoToState( toggleButton, pressedState, useTransitions );
            }

            if ( toggleButton.IsMouseOver )
            {
                return VisualStateManager.GoToState( toggleButton, hoverState, useTransitions );
            }

            // The result is GoToState's own: false when the template defines no state with that
            // name.
            return VisualStateManager.GoToState( toggleButton, normalState, useTransitions );
        }
    }
}
