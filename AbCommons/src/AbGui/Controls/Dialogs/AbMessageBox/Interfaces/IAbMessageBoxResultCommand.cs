namespace AbGui.Controls.Dialogs.AbMessageBox.Interfaces
{
    /// <summary>
    /// A view model of a message box's content: it tells the box which button closed it.
    /// </summary>
    public interface IAbMessageBoxResultCommand
    {
        event ButtonClicked ButtonClicked;
    }
}
