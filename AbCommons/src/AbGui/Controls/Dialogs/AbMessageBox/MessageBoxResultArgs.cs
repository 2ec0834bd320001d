using System;
using System.Windows;

namespace AbGui.Controls.Dialogs.AbMessageBox
{
    /// <summary>
    /// The button a message box's content was answered with.
    /// </summary>
    public class MessageBoxResultArgs : EventArgs
    {
        public MessageBoxResultArgs(MessageBoxResult result)
        {
            Result = result;
        }

        public MessageBoxResult Result { get; }
    }

    /// <summary>
    /// Raised by a message box's content when one of its buttons was clicked.
    /// </summary>
    public delegate void ButtonClicked(object sender, MessageBoxResultArgs e);
}
