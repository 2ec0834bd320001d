/*
 * A ToggleButton whose switch part slides left or right inside the control, with distances sized
 * to the control's current width. After the template is applied it keeps the template root and
 * PART_Switch. On Loaded it fills in default glyphs for both contents and sizes the animations.
 * Each later render-size change recomputes those distances, rewrites the To value of the
 * PART_Switch animation in the CheckStates storyboards, and replays the storyboard for the current
 * state so the switch lands at the new position.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace PCFresh.View.Controls
{
    [TemplatePart( Name = "PART_Switch", Type = typeof( FrameworkElement ) )]
    public class PcfToggleButton : ToggleButton
    {
        /// <summary>
        /// Template root; its VisualStateManager groups hold the CheckStates storyboards, and it is
        /// the object storyboards are begun against.
        /// </summary>
        private FrameworkElement _container;
        private FrameworkElement _toggleSwitch;

        public static readonly DependencyProperty UncheckedContentProperty = DependencyProperty.Register( "UncheckedContent", typeof( object ), typeof( PcfToggleButton ), new PropertyMetadata( null ) );

        public object UncheckedContent
        {
            get
            {
                return this.GetValue( UncheckedContentProperty );
            }
            set
            {
                this.SetValue( UncheckedContentProperty, value );
            }
        }

        public static readonly DependencyProperty CheckedContentProperty = DependencyProperty.Register( "CheckedContent", typeof( object ), typeof( PcfToggleButton ), new PropertyMetadata( null ) );

        public object CheckedContent
        {
            get 
            {
                return this.GetValue( CheckedContentProperty );
            }
            set 
            {
                this.SetValue( CheckedContentProperty, value );
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The first visual child of a templated control is the template root, which is where
            // the state groups are attached.
            _container = VisualTreeHelper.GetChild( this, 0 ) as FrameworkElement;

            _toggleSwitch = this.GetTemplateChild( "PART_Switch" ) as FrameworkElement;
        }

        /// <summary>
        /// Base is called first, so the Initialized event is raised for this control.
        /// </summary>
        protected override void OnInitialized( EventArgs e )
        {
            base.OnInitialized( e );

            // Defaults and sizing need ActualWidth and the applied template, both of which are
            // only reliable once the control has loaded.
            this.Loaded += new RoutedEventHandler( this.OnLoaded );
        }

        protected override void OnRenderSizeChanged( SizeChangedInfo sizeInfo )
        {
            base.OnRenderSizeChanged( sizeInfo );

            this.UpdateToggleAnimationDistances();
        }

        private void OnLoaded( object sender, RoutedEventArgs e )
        {
            // No visual children means no template, so _toggleSwitch would be missing and the work
            // below cannot proceed.
            if ( this.VisualChildrenCount <= 0 )
            {
                return;
            }

            // Glyphs keep the switch's vertical margins but no horizontal ones, so they line up
            // with the switch vertically.
            var toggleMargin = new Thickness( 0.0, this._toggleSwitch.Margin.Top, 0.0, this._toggleSwitch.Margin.Bottom );

            // Defaults are created only when no content was supplied; FindResource throws if the
            // application lacks the named glyph template.
            this.UncheckedContent = this.UncheckedContent ?? new ContentControl
            {
                ContentTemplate = Application.Current.FindResource( "XGlyph" ) as DataTemplate,
                Margin = toggleMargin
            };

            this.CheckedContent = this.CheckedContent ?? new ContentControl
            {
                ContentTemplate = Application.Current.FindResource( "CheckMarkGlyph" ) as DataTemplate,
                Margin = toggleMargin
            };

            this.UpdateToggleAnimationDistances();
        }

        private void UpdateToggleAnimationDistances()
        {
            if ( !this.IsLoaded )
            {
                return;
            }

            // Distance from the control's centre to where the switch's centre can reach; for a
            // 60-wide control and a 20-wide switch this is 30 - 10 = 20.
            double visualTravelRange = this.ActualWidth / 2.0 - _toggleSwitch.ActualWidth / 2.0;

            // If the template has no CheckStates group this is null, and SetAnimDistance then does
            // nothing.
            var checkedStates = VisualStateManager.GetVisualStateGroups( _container ).Cast<VisualStateGroup>().FirstOrDefault( g => g.Name.Equals( "CheckStates" ) )?.States.Cast<VisualState>();

            // Unchecked moves left, less the left margin: with a range of 20 and a margin of 2, To
            // is -18; Checked with a right margin of 2 gets 18. A null IsChecked counts as
            // unchecked here.
            this.SetAnimDistance( checkedStates, "Unchecked", -( visualTravelRange - _toggleSwitch.Margin.Left ), this.IsChecked != true );
            this.SetAnimDistance( checkedStates, "Checked", visualTravelRange - _toggleSwitch.Margin.Right, this.IsChecked == true );
        }

        private void SetAnimDistance( System.Collections.Generic.IEnumerable<VisualState> states, string stateName, double animDistance, bool execAnimation )
        {
            var board = states?.FirstOrDefault( s => s.Name.Equals( stateName ) )?.Storyboard;
            var animation = board?.Children.FirstOrDefault( tl => tl.GetValue( Storyboard.TargetNameProperty ).Equals( "PART_Switch" ) ) as DoubleAnimation;
            if ( animation != null )
            {
                animation.To = animDistance;

                // Only the storyboard of the current state is replayed, so a resize moves the
                // switch to its new end point; the other storyboard simply keeps its new To for
                // the next toggle.
                if ( execAnimation )
                {
                    board?.Begin( this._container );
                }
            }
        }
    }
}
