/*
 * Hosts a LicenseScreen in a window whose data context is the given parameter, and closes when the
 * screen raises its close event.
 */
using System;
using System.Windows;
using AbCommons.Helper;
using MinoDor.Model.LicenseScreen;
using MinoDor.ViewModel.ViewModels;
using AbTelemetry;

namespace MinoDor.View.Controls.LicenseScreen
{
    public partial class LicenseScreenWindow
    {
        public LicenseScreenWindow(LicenseScreenParameter parameter)
        {
            // Starts at the largest size and leaves sizing to WindowHelper.ResizeToContent in the
            // Loaded handler.
            Width = int.MaxValue;
            Height = int.MaxValue;
            DataContext = parameter;

            InitializeComponent();

            // A null parameter, or any location other than CenterScreen, keeps the window's
            // existing startup location.
            if (parameter?.WindowStartupLocation == WindowStartupLocation.CenterScreen)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        private void LicenseScreen_OnOnClose(object sender, EventArgs e)
        {
            Close();
        }

        private void LicenseScreen_OnLoaded(object sender, RoutedEventArgs e)
        {
            WindowHelper.ResizeToContent(this, LicenseScreen);

            AbTelemetryFacade.AddLocalEventTelemetry("limitation_screens", "tip_shown", true);
        }
    }
}
