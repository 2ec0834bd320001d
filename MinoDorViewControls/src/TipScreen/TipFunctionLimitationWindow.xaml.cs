/*
 * Hosts a function-limitation tip screen in a window bound to the given parameter and passes on
 * the parameter's language. The window closes on the screen's close event, and once loaded it logs
 * a telemetry event carrying the parameter's limitation key.
 */
using System;
using System.Windows;
using AbCommons.Helper;
using MinoDor.Model.TipScreen;
using AbTelemetry;

namespace MinoDor.View.Controls.TipScreen
{
    public partial class TipFunctionLimitationWindow
    {
        /// <summary>
        /// Kept for the Loaded handler, which reads the telemetry key from it.
        /// </summary>
        private readonly TipScreenParameter _parameter;

        public TipFunctionLimitationWindow(TipScreenParameter parameter)
        {
            _parameter = parameter;
            // Starts at the largest size; the Loaded handler shrinks the window to the screen
            // through WindowHelper.ResizeToContent.
            Width = int.MaxValue;
            Height = int.MaxValue;
            DataContext = _parameter;

            InitializeComponent();

            // Only CenterScreen is copied from the parameter; a null parameter leaves the startup
            // location unchanged.
            if (_parameter?.WindowStartupLocation == WindowStartupLocation.CenterScreen)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            TipFunctionLimitationScreen.Language = _parameter?.Language;
        }

        private void TipFunctionLimitationScreen_OnOnClose(object sender, EventArgs e)
        {
            Close();
        }

        private void TipFunctionLimitationScreen_OnLoaded(object sender, RoutedEventArgs e)
        {
            WindowHelper.ResizeToContent(this, TipFunctionLimitationScreen);

            AbTelemetryFacade.AddLocalEventTelemetry(
                telemetryTable: "limitation_screens",
                telemetryName: "tiptrial_functionlimitation_shown",
                telemetryExtraData: _parameter?.FunctionLimitationTelemetryKey
            );
        }
    }
}
