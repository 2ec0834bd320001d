using System;
using System.Windows.Controls;

namespace AbNotification.Interface
{
    /// <summary>
    /// A notification with its own view; the host shows <see cref="UserControl"/> and removes it on <see cref="Close"/>.
    /// </summary>
    public interface ICustomNotification
    {
        UserControl UserControl { get; }

        event EventHandler Close;
    }
}
