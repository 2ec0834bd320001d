/*
 * A collapsible side menu. It starts at ClosedMenuSize width, and OpenCloseMenuCommand sets IsOpen
 * and animates Width between ClosedMenuSize and OpendMenuSize while flipping the close-button and
 * bottom-items flags. Once initialized, it sorts its MenuToggleButton items by Dock into
 * OpendItems (Top) and ClosedItems (Bottom) and hooks their clicks. A click and SelectMenuItem
 * both uncheck the other toggleable buttons across the two lists, and a click then runs the
 * button's ClickCommand. MenuToggleButton ignores clicks while checked, so a checked entry stays
 * checked until something else unchecks it.
 */
using Artefact.Animation;
using PCFresh.ViewModel.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System;
using Dock = System.Windows.Controls.Dock;
using AbCommons.Commands;
using System.ComponentModel;

namespace PCFresh.View.Controls.Menu
{
    public class CustomSideMenu : ItemsControl
    {
        /// <summary>
        /// The code in this class always sets CloseMenuButtonVisible and ButtomItemsVisible as a
        /// pair of opposites.
        /// </summary>
        public static DependencyProperty CloseMenuButtonVisibleProperty = DependencyProperty.Register("CloseMenuButtonVisible", typeof(bool), typeof(CustomSideMenu));
        public static DependencyProperty ButtomItemsVisibleProperty = DependencyProperty.Register("ButtomItemsVisible", typeof(bool), typeof(CustomSideMenu));

        /// <summary>
        /// Setting IsOpen alone changes nothing on screen; only OpenCloseMenuCommand both sets it
        /// and runs the width animation.
        /// </summary>
        public static DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(CustomSideMenu));
        /// <summary>
        /// Setting IsForceOpen to true runs ApplyForceOpen; setting it back to false restores the
        /// visibility of the current IsOpen state. The width and IsOpen are left untouched.
        /// </summary>
        public static DependencyProperty IsForceOpenProperty = DependencyProperty.Register("IsForceOpen", typeof(bool), typeof(CustomSideMenu), new PropertyMetadata(new PropertyChangedCallback(IsForceOpenCallback)));
        /// <summary>
        /// Takes a bool argument: true opens the menu, false closes it.
        /// </summary>
        public static DependencyProperty OpenCloseMenuCommandProperty = DependencyProperty.Register("OpenCloseMenuCommand", typeof(ICommand), typeof(CustomSideMenu));

        /// <summary>
        /// Target widths for the two states; the constructor sets 60 closed and 200 open.
        /// </summary>
        public static DependencyProperty ClosedMenuSizeProperty = DependencyProperty.Register("ClosedMenuSize", typeof(int), typeof(CustomSideMenu));
        public static DependencyProperty OpendMenuSizeProperty = DependencyProperty.Register("OpendMenuSize", typeof(int), typeof(CustomSideMenu));

        /// <summary>
        /// Filled only in CustomSideMenu_Initialized, from the Top-docked and Bottom-docked buttons
        /// respectively.
        /// </summary>
        public static DependencyProperty OpendItemsProperty = DependencyProperty.Register("OpendItems", typeof(ObservableCollection<MenuToggleButton>), typeof(CustomSideMenu));
        public static DependencyProperty ClosedItemsProperty = DependencyProperty.Register("ClosedItems", typeof(ObservableCollection<MenuToggleButton>), typeof(CustomSideMenu));

        static CustomSideMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomSideMenu), new FrameworkPropertyMetadata(typeof(CustomSideMenu)));
        }

        public CustomSideMenu()
        {
            OpendMenuSize = 200;
            ClosedMenuSize = 60;

            // Start collapsed: Width matches ClosedMenuSize (60) and IsOpen is false, in step with
            // the bottom items being flagged visible.
            Width = ClosedMenuSize;

            IsOpen = false;
            ButtomItemsVisible = true;

            CloseMenuButtonVisible = false;

            // The argument is stored in IsOpen before OpenCloseMenu reads it, so Execute(true)
            // eases Width toward 200 and Execute(false) back toward 60.
            OpenCloseMenuCommand = new RelayCommandGeneric<bool>((o) =>
            {
                IsOpen = o;
                OpenCloseMenu();
            });

            OpendItems = new ObservableCollection<MenuToggleButton>();
            ClosedItems = new ObservableCollection<MenuToggleButton>();

            // Sorting waits for Initialized so that items declared in markup are already present;
            // items added later are never sorted or hooked.
            Initialized += CustomSideMenu_Initialized;
        }

        public ObservableCollection<MenuToggleButton> OpendItems { get { return (ObservableCollection<MenuToggleButton>)GetValue(OpendItemsProperty); } private set { SetValue(OpendItemsProperty, value); } }
        public ObservableCollection<MenuToggleButton> ClosedItems { get { return (ObservableCollection<MenuToggleButton>)GetValue(ClosedItemsProperty); } private set { SetValue(ClosedItemsProperty, value); } }

        public ICommand OpenCloseMenuCommand { get { return (ICommand)GetValue(OpenCloseMenuCommandProperty); } private set { SetValue(OpenCloseMenuCommandProperty, value); } }
        public bool IsOpen { get { return (bool)GetValue(IsOpenProperty); } set { SetValue(IsOpenProperty, value); } }

        public bool CloseMenuButtonVisible { get { return (bool)GetValue(CloseMenuButtonVisibleProperty); } set { SetValue(CloseMenuButtonVisibleProperty, value); } }
        public bool ButtomItemsVisible { get { return (bool)GetValue(ButtomItemsVisibleProperty); } set { SetValue(ButtomItemsVisibleProperty, value); } }
        
        public int OpendMenuSize { get { return (int)GetValue(OpendMenuSizeProperty); } set { SetValue(OpendMenuSizeProperty, value); } }
        public int ClosedMenuSize { get { return (int)GetValue(ClosedMenuSizeProperty); } set { SetValue(ClosedMenuSizeProperty, value); } }

        /// <summary>
        /// Reads IsOpen to pick the direction, so callers must set it first; opening eases in with
        /// CircEaseIn, closing eases out with CircEaseOut.
        /// </summary>
        private void OpenCloseMenu()
        {
            if (IsOpen)
            {
                CloseMenuButtonVisible = true;
                ButtomItemsVisible = false;

                ArtefactAnimator.AddEase(this, "width", OpendMenuSize, 0.3, AnimationTransitions.CircEaseIn);
            }
            else
            {
                CloseMenuButtonVisible = false;
                ButtomItemsVisible = true;

                ArtefactAnimator.AddEase(this, "width", ClosedMenuSize, 0.3, AnimationTransitions.CircEaseOut);
            }
        }

        /// <summary>
        /// Shows the expanded-state flags without touching IsOpen, which lets the callback restore
        /// the flags from IsOpen later.
        /// </summary>
        private void ApplyForceOpen()
        {
            ButtomItemsVisible = false;
            CloseMenuButtonVisible = true;
        }

        private void CustomSideMenu_Initialized(object sender, EventArgs e)
        {
            // Only MenuToggleButton items are picked up; Left- or Right-docked buttons end up in
            // neither list and get no click handler.
            foreach (var item in this.Items)
            {
                if (item is MenuToggleButton button)
                {
                    if (button.Dock == Dock.Top)
                    {
                        button.Click += MenuButton_Click;
                        button.Extended = true;

                        OpendItems.Add(button);
                    }

                    if (button.Dock == Dock.Bottom)
                    {
                        button.Click += MenuButton_Click;
                        button.Extended = true;

                        ClosedItems.Add(button);
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the button has already toggled, because ToggleButton toggles before raising
        /// Click, so IsChecked here is the new state.
        /// </summary>
        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuToggleButton button)
            {
                if(!button.ToggleDisabled)
                {
                    // A toggleable button that has just become checked unchecks every other button
                    // in both lists, including ToggleDisabled ones; ToggleDisabled buttons skip
                    // this step.
                    if (button.IsChecked.HasValue)
                        if (button.IsChecked.Value)
                        {
                            foreach (var other in OpendItems)
                                if(other != button)
                                    other.IsChecked = false;

                            foreach (var other in ClosedItems)
                                if (other != button)
                                    other.IsChecked = false;
                        }
                }

                // Runs for toggleable and ToggleDisabled buttons alike, with the button itself as
                // the parameter.
                if(button.ClickCommand != null)
                    button.ClickCommand.Execute(button);
            }
        }

        /// <summary>
        /// Syncs check marks with a given view and skips ToggleDisabled buttons. Example: with Top
        /// buttons for views A and B and B checked, SelectMenuItem(A) checks A, unchecks B, then
        /// closes the menu if it is open.
        /// </summary>
        public void SelectMenuItem(PCFresh.ViewModel.ViewModels.View view)
        {
            foreach (var item in OpendItems)
                if (!item.ToggleDisabled)
                {
                    if (item.View.HasValue)
                        if (item.View.Value == view)
                        {
                            // A matching button with IsChecked null is left untouched instead of
                            // falling through to the uncheck below.
                            if (!item.IsChecked.HasValue)
                                continue;

                            if (item.IsChecked.Value)
                                continue;

                            item.IsChecked = true;
                            continue;
                        }

                    // Reached by buttons with no View or a different View.
                    item.IsChecked = false;
                }

            foreach (var item in ClosedItems)
                if (!item.ToggleDisabled)
                {
                    if (item.View.HasValue)
                        if (item.View.Value == view)
                        {
                            if (!item.IsChecked.HasValue)
                                continue;

                            if (item.IsChecked.Value)
                                continue;

                            item.IsChecked = true;
                            continue;
                        }

                    item.IsChecked = false;
                }

            // Closes through the command rather than setting IsOpen, so the width animation also
            // runs.
            if (IsOpen)
                OpenCloseMenuCommand.Execute(false);
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
        }

        /// <summary>
        /// Senders that are not a CustomSideMenu are ignored. Example of clearing: with IsOpen
        /// false, the bottom items become visible and the close button hidden.
        /// </summary>
        private static void IsForceOpenCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CustomSideMenu menu)
                if ((bool)e.NewValue)
                    menu.ApplyForceOpen();
                else
                {
                    menu.ButtomItemsVisible = !menu.IsOpen;
                    menu.CloseMenuButtonVisible = menu.IsOpen;
                }
        }
    }

    public class ImageSizeItemsControl : ItemsControl
    {
        public int ImageSize
        {
            get { return (int)GetValue(ImageSizeProperty); }
            set { SetValue(ImageSizeProperty, value); }
        }

        public static DependencyProperty ImageSizeProperty =
            DependencyProperty.Register("ImageSize", typeof(int), typeof(CustomSideMenu));
    }

    public class MenuToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(MenuToggleButton));
        public static DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(MenuToggleButton));
        public static DependencyProperty DockProperty = DependencyProperty.Register("Dock", typeof(Dock), typeof(MenuToggleButton));
        /// <summary>
        /// A ToggleDisabled button never toggles itself, so an unchecked one stays unchecked, still
        /// raises Click each time and runs its ClickCommand like a plain command button.
        /// </summary>
        public static readonly DependencyProperty ToggleDisabledProperty = DependencyProperty.Register("ToggleDisabled", typeof(bool), typeof(MenuToggleButton));
        public static DependencyProperty ClickCommandProperty = DependencyProperty.Register("ClickCommand", typeof(ICommand), typeof(MenuToggleButton));
        public static DependencyProperty ExtendedProperty = DependencyProperty.Register("Extended", typeof(bool), typeof(MenuToggleButton));
        /// <summary>
        /// Nullable so that buttons without a view never match in SelectMenuItem.
        /// </summary>
        public static DependencyProperty ViewProperty = DependencyProperty.Register("View", typeof(PCFresh.ViewModel.ViewModels.View?), typeof(MenuToggleButton));

        static MenuToggleButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MenuToggleButton), new FrameworkPropertyMetadata(typeof(MenuToggleButton)));
        }

        public PCFresh.ViewModel.ViewModels.View? View { get { return (PCFresh.ViewModel.ViewModels.View?)GetValue(ViewProperty); } set { SetValue(ViewProperty, value); } }
        public bool Extended { get { return (bool)GetValue(ExtendedProperty); } set { SetValue(ExtendedProperty, value); } }

        [Browsable(true)]
        [Category("MenuToggleButton")]
        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        [Browsable(true)]
        [Category("MenuToggleButton")]
        public ImageSource Image { get { return (ImageSource)GetValue(ImageProperty); } set { SetValue(ImageProperty, value); } }
        [Browsable(true)]
        [Category("MenuToggleButton")]
        public Dock Dock { get { return (Dock)GetValue(DockProperty); } set { SetValue(DockProperty, value); } }

        [Browsable(true)]
        [Category("MenuToggleButton")]
        public ICommand ClickCommand { get { return (ICommand)GetValue(ClickCommandProperty); } set { SetValue(ClickCommandProperty, value); } }

        [Browsable(true)]
        [Category("MenuToggleButton")]
        public bool ToggleDisabled { get { return (bool)GetValue(ToggleDisabledProperty); } set { SetValue(ToggleDisabledProperty, value); } }

        /// <summary>
        /// Only moves an unchecked button to checked; a checked or indeterminate button stays as it
        /// is, and ToggleDisabled blocks toggling entirely.
        /// </summary>
        protected override void OnToggle()
        {
            if (!ToggleDisabled)
            {
                if (IsChecked.HasValue)
                    if (!IsChecked.Value)
                        base.OnToggle();
            }
        }

        /// <summary>
        /// While checked or indeterminate, the whole click is swallowed: no toggle, no Click event,
        /// so MenuButton_Click and ClickCommand do not run. An unchecked click goes through
        /// base.OnClick, which calls OnToggle and then raises Click.
        /// </summary>
        protected override void OnClick()
        {
            if (IsChecked.HasValue)
                if (!IsChecked.Value)
                    base.OnClick();
        }
    }
}
