/*
 * Code-behind of the function-limitation tip: clicking close only raises OnClose with this control
 * as sender, leaving the closing to subscribers.
 */
using System.Windows;

namespace MinoDor.View.Controls.TipScreen
{
    public partial class TipFunctionLimitationScreen
    {
        public TipFunctionLimitationScreen()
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
