/*
 * A ToggleButton that keeps one visual-state group, CompoundStates, in step with its check state,
 * its enabled state and the pointer. Each override lets the base class finish its own work and
 * then calls the UpdateVisualStates extension, which picks one of the twelve states declared
 * below. Only template application jumps straight to a state; every later change uses transitions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace PCFresh.View.Controls
{
    /// <summary>
    /// These twelve names combine three check states with four interaction states. A template must
    /// define them under these exact names, or GoToState finds no state and the look stays as it
    /// was.
    /// </summary>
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
    public class CompoundStateToggleButton : ToggleButton
    {
        protected override void OnInitialized( EventArgs e )
        {
            base.OnInitialized( e );

            // There is no IsEnabled override hook here, so the change event is subscribed once, at
            // initialization, to move into or out of the Disabled variant.
            IsEnabledChanged += ( s, ea ) =>
            {
                this.UpdateVisualStates( true );
            };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // False makes the first state apply at once, since there is no earlier state to
            // animate from.
            this.UpdateVisualStates( false );
        }

        protected override void OnChecked( RoutedEventArgs e )
        {
            base.OnChecked( e );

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

            // Runs after the base handler, so the helper reads the pressed and mouse-over flags as
            // they stand once this event has been handled.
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
