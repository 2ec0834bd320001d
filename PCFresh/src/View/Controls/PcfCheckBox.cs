/*
 * A CheckBox whose template is driven by a single CompoundStates group rather than separate check
 * and common groups. Check, indeterminate, uncheck, enable and mouse events each end by calling
 * the shared UpdateVisualStates extension, which picks one of the twelve combined states. The
 * state is first set without transitions when the template is applied, and with transitions
 * afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace PCFresh.View.Controls
{
    [TemplateVisualState(GroupName = "CompoundStates", Name = "UncheckedNormal")]
    [TemplateVisualState(GroupName = "CompoundStates", Name = "UncheckedHover")]
    [TemplateVisualState(GroupName = "CompoundStates", Name = "UncheckedDisabled")]
    [TemplateVisualState(GroupName = "CompoundStates", Name = "UncheckedPressed")]
    [TemplateVisualState(GroupName = "CompoundStates", Name = "CheckedNormal")]
    [TemplateVisualState(GroupName = "CompoundStates", Name = "CheckedHover")]
    [TemplateVisualState(GroupName = "CompoundStates", Name = "CheckedDisabled")]
    [TemplateVisualState(GroupName = "CompoundStates", Name = "CheckedPressed")]
    [TemplateVisualState(GroupName = "CompoundStates", Name = "IndeterminateNormal")]
    [TemplateVisualState(GroupName = "CompoundStates", Name = "IndeterminateHover")]
    [TemplateVisualState(GroupName = "CompoundStates", Name = "IndeterminateDisabled")]
    [TemplateVisualState(GroupName = "CompoundStates", Name = "IndeterminatePressed")]
    public class PcfCheckBox : CheckBox
    {
        protected override void OnInitialized( EventArgs e )
        {
            base.OnInitialized( e );

            // Enabling or disabling raises no override here, so this handler covers the Disabled
            // variants. It is attached once, during initialization.
            IsEnabledChanged += ( s, ea ) =>
            {
                this.UpdateVisualStates( true );
            };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template parts exist only from this point on, so this is the earliest call that
            // can find the states. Transitions are off so the starting look snaps into place.
            this.UpdateVisualStates( false );
        }

        protected override void OnChecked( RoutedEventArgs e )
        {
            base.OnChecked( e );

            // Base runs first so IsChecked already holds the new value when the helper reads it.
            this.UpdateVisualStates( true );
        }

        protected override void OnIndeterminate( RoutedEventArgs e )
        {
            base.OnIndeterminate( e );

            this.UpdateVisualStates( true );
        }

        protected override void OnMouseDown( MouseButtonEventArgs e )
        {
            base.OnMouseDown( e );

            this.UpdateVisualStates( true );
        }

        protected override void OnMouseEnter( MouseEventArgs e )
        {
            base.OnMouseEnter( e );

            this.UpdateVisualStates( true );
        }

        protected override void OnMouseLeave( MouseEventArgs e )
        {
            base.OnMouseLeave( e );

            // Leaving while not pressed drops the Hover variant back to Normal for the current
            // check state.
            this.UpdateVisualStates( true );
        }

        protected override void OnMouseUp( MouseButtonEventArgs e )
        {
            base.OnMouseUp( e );

            this.UpdateVisualStates( true );
        }

        protected override void OnUnchecked( RoutedEventArgs e )
        {
            base.OnUnchecked( e );

            this.UpdateVisualStates( true );
        }
    }
}
