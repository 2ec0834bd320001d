/*
 * Hosts a TipScreen in a window bound to the given parameter and hands the screen the parameter's
 * language. The window closes when the screen raises its close event, and it logs a tip_shown
 * telemetry event once loaded.
 */
using System;
using System.Windows;
using AbCommons.Delegates;
using AbCommons.Extensions;
using AbCommons.Helper;
using AbCommons.Models;
using MinoDor.Model;
using MinoDor.Model.LicenseScreen;
using MinoDor.Model.TipScreen;
using MinoDor.ViewModel.ViewModels;
using AbTelemetry;

namespace MinoDor.View.Controls.TipScreen
{
    public partial class TipScreenWindow
    {
        public TipScreenWindow(TipScreenParameter parameter)
        {
            // Starts at the largest size; the Loaded handler sizes the window to the TipScreen.
            Width = int.MaxValue;
            Height = int.MaxValue;
            DataContext = parameter;

            InitializeComponent();

            // Only CenterScreen is copied from the parameter; a null parameter changes nothing.
            if (parameter?.WindowStartupLocation == WindowStartupLocation.CenterScreen)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            TipScreen.Language = parameter?.Language;
        }

        private void TipScreen_OnOnClose(object sender, EventArgs e)
        {
            Close();
        }

        private void TipScreen_OnLoaded(object sender, RoutedEventArgs e)
        {
            WindowHelper.ResizeToContent(this, TipScreen);

            AbTelemetryFacade.AddLocalEventTelemetry("limitation_screens", "tip_shown", true);
        }
    }
}
