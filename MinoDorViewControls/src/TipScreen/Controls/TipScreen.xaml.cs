/*
 * Code-behind of the tip screen: clicking close only raises OnClose with this control as sender;
 * without subscribers nothing happens.
 */
using System.Windows;

namespace MinoDor.View.Controls.TipScreen
{
    public partial class TipScreen
    {
        public TipScreen()
        {
            InitializeComponent();
        }

        public event System.EventHandler OnClose;

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            OnClose?.Invoke(this, new System.EventArgs());
        }
    }
}
