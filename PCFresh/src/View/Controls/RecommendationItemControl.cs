/*
 * A lookless card holds the texts, icon, commands and command parameters that its template binds
 * to, and picks one of three visual states from its Recommendation. Setting Recommendation runs a
 * static callback that moves the PropertyChanged subscription from the old object to the new one
 * and then re-picks the state with transitions. After that, an Ignore change on the current
 * recommendation re-picks the state too. OnApplyTemplate picks the state without transitions, so
 * the first display does not animate. The state depends only on whether Recommendation is null
 * and, if it is not, on its Ignore flag.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RecommendationProvider.Model;

namespace PCFresh.View.Controls
{
    /// <summary>
    /// Three looks: no recommendation, a pending one, or an ignored one.
    /// </summary>
    [TemplateVisualState(GroupName = "RecommendationStates", Name = "AllOK")]
    [TemplateVisualState(GroupName = "RecommendationStates", Name = "RecommendationsAvailable")]
    [TemplateVisualState(GroupName = "RecommendationStates", Name = "Ignored")]
    public class RecommendationItemControl : ContentControl
    {
        /// <summary>
        /// Typed as object so the template can host either an element or plain data here; the
        /// default is null, so nothing shows until it is set.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register( nameof( Icon ), typeof( object ), typeof( RecommendationItemControl ), new PropertyMetadata( null ) );

        public object Icon
        {
            get
            {
                return this.GetValue( IconProperty );
            }
            set
            {
                this.SetValue( IconProperty, value );
            }
        }

        /// <summary>
        /// Also object-typed; default(object) is null, the same default as Icon.
        /// </summary>
        public static readonly DependencyProperty TitleContentProperty = DependencyProperty.Register( nameof( TitleContent ), typeof( object ), typeof( RecommendationItemControl ), new PropertyMetadata( default( object ) ) );

        public object TitleContent
        {
            get
            {
                return this.GetValue( TitleContentProperty );
            }
            set
            {
                this.SetValue( TitleContentProperty, value );
            }
        }

        /// <summary>
        /// This class never reads the text properties from here down to OptimizeToolTip. They only
        /// carry values for the template's bindings.
        /// </summary>
        public static readonly DependencyProperty SubTitleProperty = DependencyProperty.Register( nameof( SubTitle ), typeof( string ), typeof( RecommendationItemControl ), new PropertyMetadata( null ) );

        public string SubTitle
        {
            get
            {
                return (string) this.GetValue( SubTitleProperty );
            }
            set
            {
                this.SetValue( SubTitleProperty, value );
            }
        }

        /// <summary>
        /// Kept apart from SubTitle so the tooltip can show different, longer text than the
        /// subtitle line.
        /// </summary>
        public static readonly DependencyProperty SubTitleToolTipProperty = DependencyProperty.Register( nameof( SubTitleToolTip ), typeof( string ), typeof( RecommendationItemControl ), new PropertyMetadata( null ) );

        public string SubTitleToolTip
        {
            get
            {
                return (string) this.GetValue( SubTitleToolTipProperty );
            }
            set
            {
                this.SetValue( SubTitleToolTipProperty, value );
            }
        }

        /// <summary>
        /// DescriptionLabel and DescriptionValue are two separate strings, so a template can style
        /// the label and the value differently.
        /// </summary>
        public static readonly DependencyProperty DescriptionLabelProperty = DependencyProperty.Register( nameof( DescriptionLabel ), typeof( string ), typeof( RecommendationItemControl ), new PropertyMetadata( default( string ) ) );

        public string DescriptionLabel
        {
            get
            {
                return (string) this.GetValue( DescriptionLabelProperty );
            }
            set
            {
                this.SetValue( DescriptionLabelProperty, value );
            }
        }

        public static readonly DependencyProperty DescriptionValueProperty = DependencyProperty.Register( nameof( DescriptionValue ), typeof( string ), typeof( RecommendationItemControl ), new PropertyMetadata( default( string ) ) );

        public string DescriptionValue
        {
            get
            {
                return (string) this.GetValue( DescriptionValueProperty );
            }
            set
            {
                this.SetValue( DescriptionValueProperty, value );
            }
        }

        public static readonly DependencyProperty ActionCaptionProperty = DependencyProperty.Register( nameof( ActionCaption ), typeof( string ), typeof( RecommendationItemControl ), new PropertyMetadata( default( string ) ) );

        public string ActionCaption
        {
            get
            {
                return (string) this.GetValue( ActionCaptionProperty );
            }
            set
            {
                this.SetValue( ActionCaptionProperty, value );
            }
        }

        /// <summary>
        /// The class never executes this command. Running it, and deciding whether it can run, is
        /// left to whatever element in the template binds it, together with ActionParameter.
        /// </summary>
        public static readonly DependencyProperty ActionCommandProperty = DependencyProperty.Register( nameof( ActionCommand ), typeof( ICommand ), typeof( RecommendationItemControl ), new PropertyMetadata( null ) );

        public ICommand ActionCommand
        {
            get
            {
                return (ICommand) this.GetValue( ActionCommandProperty );
            }
            set
            {
                this.SetValue( ActionCommandProperty, value );
            }
        }

        public static readonly DependencyProperty ActionParameterProperty = DependencyProperty.Register( nameof( ActionParameter ), typeof( object ), typeof( RecommendationItemControl ), new PropertyMetadata( default( object ) ) );

        public object ActionParameter
        {
            get
            {
                return this.GetValue( ActionParameterProperty );
            }
            set
            {
                this.SetValue( ActionParameterProperty, value );
            }
        }

        public static readonly DependencyProperty RecommendationStatusTextProperty = DependencyProperty.Register( nameof( RecommendationStatusText ), typeof( string ), typeof( RecommendationItemControl ), new PropertyMetadata( default( string ) ) );

        public string RecommendationStatusText
        {
            get
            {
                return (string) this.GetValue( RecommendationStatusTextProperty );
            }
            set
            {
                this.SetValue( RecommendationStatusTextProperty, value );
            }
        }

        /// <summary>
        /// Running this command does not change the look by itself. The card moves to Ignored only
        /// when the bound Recommendation raises a change for Ignore.
        /// </summary>
        public static readonly DependencyProperty IgnoreCommandProperty = DependencyProperty.Register( nameof( IgnoreCommand ), typeof( ICommand ), typeof( RecommendationItemControl ), new PropertyMetadata( null ) );

        public ICommand IgnoreCommand
        {
            get
            {
                return (ICommand) this.GetValue( IgnoreCommandProperty );
            }
            set
            {
                this.SetValue( IgnoreCommandProperty, value );
            }
        }

        public static readonly DependencyProperty IgnoreParameterProperty = DependencyProperty.Register( nameof( IgnoreParameter ), typeof( object ), typeof( RecommendationItemControl ), new PropertyMetadata( default( object ) ) );

        public object IgnoreParameter
        {
            get
            {
                return this.GetValue( IgnoreParameterProperty );
            }
            set
            {
                this.SetValue( IgnoreParameterProperty, value );
            }
        }

        /// <summary>
        /// OptimizeCommand, OptimizeParameter and OptimizeToolTip form a third group, used the same
        /// way as the action and ignore pairs.
        /// </summary>
        public static readonly DependencyProperty OptimizeCommandProperty = DependencyProperty.Register( nameof( OptimizeCommand ), typeof( ICommand ), typeof( RecommendationItemControl ), new PropertyMetadata( null ) );

        public ICommand OptimizeCommand
        {
            get
            {
                return (ICommand) this.GetValue( OptimizeCommandProperty );
            }
            set
            {
                this.SetValue( OptimizeCommandProperty, value );
            }
        }

        public static readonly DependencyProperty OptimizeParameterProperty = DependencyProperty.Register( nameof( OptimizeParameter ), typeof( object ), typeof( RecommendationItemControl ), new PropertyMetadata( default( object ) ) );

        public object OptimizeParameter
        {
            get
            {
                return this.GetValue( OptimizeParameterProperty );
            }
            set
            {
                this.SetValue( OptimizeParameterProperty, value );
            }
        }

        public static readonly DependencyProperty OptimizeToolTipProperty = DependencyProperty.Register( nameof( OptimizeToolTip ), typeof( string ), typeof( RecommendationItemControl ), new PropertyMetadata( default( string ) ) );

        public string OptimizeToolTip
        {
            get
            {
                return (string) this.GetValue( OptimizeToolTipProperty );
            }
            set
            {
                this.SetValue( OptimizeToolTipProperty, value );
            }
        }

        /// <summary>
        /// Changing this object moves the card to another state and may subscribe to its changes.
        /// </summary>
        public static readonly DependencyProperty RecommendationProperty = DependencyProperty.Register( nameof( Recommendation ), typeof( Recommendation ), typeof( RecommendationItemControl ), new PropertyMetadata( null, new PropertyChangedCallback( RecommendationItemControl.OnRecommendationChanged ) ) );

        /// <summary>
        /// The setter goes through SetValue, so OnRecommendationChanged runs. WPF raises the
        /// callback only when the value actually differs, so assigning the same instance again does
        /// not subscribe twice.
        /// </summary>
        public Recommendation Recommendation
        {
            get
            {
                return (Recommendation) this.GetValue( RecommendationProperty );
            }
            set
            {
                this.SetValue( RecommendationProperty, value );
            }
        }

        /// <summary>
        /// Shows the state on first build with no animation.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call comes first so the new template's visual state groups are in place
            // before GoToState looks them up.
            base.OnApplyTemplate();

            // If the template has no RecommendationStates group, GoToState finds no state, returns
            // false and changes nothing.
            this.UpdateStates( false );
        }

        /// <summary>
        /// This is static because it is registered in the static property metadata. The instance is
        /// recovered from d.
        /// </summary>
        private static void OnRecommendationChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            // Any other owner type is ignored, though the property is only registered on this
            // class.
            if ( !( d is RecommendationItemControl control ) )
            {
                return;
            }

            // The old recommendation's handler is removed and the new one's added, so only the
            // current recommendation updates this control.
            if ( e.OldValue is Recommendation oldRecommendation )
            {
                // Without this removal, a replaced recommendation would still hold a reference to
                // this control and keep calling UpdateStates for an object it no longer shows.
                oldRecommendation.PropertyChanged -= control.OnRecommendationPropertyChanged;
            }

            // For a null new value, no subscription is made. The control then waits in AllOK until
            // another recommendation is set.
            if ( e.NewValue is Recommendation recommendation )
            {
                recommendation.PropertyChanged += control.OnRecommendationPropertyChanged;
            }

            // Runs for every change, including to null, which shows AllOK.
            control.UpdateStates( true );
        }

        /// <summary>
        /// The sender is expected to be the current recommendation, since OnRecommendationChanged
        /// only ever keeps one subscription per control.
        /// </summary>
        private void OnRecommendationPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // Only the Ignore property changes the look, so other notifications are skipped. A
            // null PropertyName, which some sources raise for all properties, would throw here.
            if ( e.PropertyName.Equals( nameof( this.Recommendation.Ignore ) ) )
            {
                // Transitions are used here because the user sees this change happen, for example
                // after pressing ignore.
                this.UpdateStates( true );
            }
        }

        /// <summary>
        /// Null means nothing to fix; otherwise Ignore picks between ignored and pending.
        /// </summary>
        private void UpdateStates( bool useTransitions )
        {
            // This reads the current property value rather than event data, so the same method
            // serves template apply, a recommendation swap and an Ignore notification.
            if ( this.Recommendation == null )
            {
                // Each state name used here must match a TemplateVisualState attribute and the
                // template. If a name is misspelt, GoToState returns false and the card keeps its
                // previous look.
                VisualStateManager.GoToState( this, "AllOK", useTransitions );
            }
            else
            {
                // For example, with a recommendation whose Ignore is true, the card shows Ignored.
                // Setting Ignore to false raises a notification for Ignore, and the card moves to
                // RecommendationsAvailable.
                if ( this.Recommendation.Ignore )
                {
                    VisualStateManager.GoToState( this, "Ignored", useTransitions );
                }
                else
                {
                    // This is the only branch reached when a non-null recommendation is not
                    // ignored, so it is the state shown while an item still needs attention.
                    VisualStateManager.GoToState( this, "RecommendationsAvailable", useTransitions );
                }
            }
        }
    }
}
