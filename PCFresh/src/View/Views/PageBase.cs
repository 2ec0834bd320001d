/*
 * A base UserControl that gives each page a Title string stored as a WPF dependency property, so
 * XAML can set, style or bind it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PCFresh.View.Views
{
    public class PageBase : UserControl
    {
        /// <summary>
        /// Defines the title of this page.
        /// </summary>
        public static DependencyProperty TitleProperty = DependencyProperty.Register(nameof(PageBase.Title), typeof(String), typeof(PageBase));

        /// <summary>
        /// Both accessors go through GetValue and SetValue on TitleProperty and keep no separate
        /// field.
        /// </summary>
        public String Title
        {
            get => (String)this.GetValue(PageBase.TitleProperty);
            set => this.SetValue(PageBase.TitleProperty, value);
        }
    }
}
