/*
 * A RadioButton that drives a single CompoundStates group combining check state with enabled,
 * pressed and hover state. Every hook defers to the base class first and then calls the shared
 * UpdateVisualStates extension, so the template needs only the twelve states declared below. Only
 * the first update, when the template is applied, skips transitions.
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
    public class PcfRadioButton : RadioButton
    {
        protected override void OnInitialized( EventArgs e )
        {
            base.OnInitialized( e );

            // Subscribed once at initialization because the base class offers no override for
            // enabled changes; the handler picks the matching Disabled or non-disabled state.
            IsEnabledChanged += ( s, ea ) =>
            {
                this.UpdateVisualStates( true );
            };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // No transitions here, so a freshly templated button shows its current state without
            // animating into it.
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

            // A null IsChecked leads the helper to the Indeterminate states, so this hook keeps
            // those in step too.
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

            // Hover is only chosen when the button is enabled and not pressed, so entering may
            // still leave the Pressed or Disabled state unchanged.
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
