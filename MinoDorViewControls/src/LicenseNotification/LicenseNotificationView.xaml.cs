using System;
using System.Windows;
using System.Windows.Controls;
using AbNotification.Interface;
using AbTelemetry;

namespace MinoDor.View.Controls.LicenseNotification
{
    /// <summary>
    /// Interaktionslogik für LicenseNotificationView.xaml
    /// </summary>
    public partial class LicenseNotificationView : ICustomNotification
    {
        public UserControl UserControl => this;

        public event EventHandler Close;

        public LicenseNotificationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Close is raised with the button as sender.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close?.Invoke(sender, e);
        }
    }
}
