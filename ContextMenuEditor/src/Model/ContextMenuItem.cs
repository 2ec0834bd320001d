/*
 * Lists the menu kinds the controller handles; New is the only one.
 */
namespace ContextMenuEditor.Model
{
    public enum ContextMenuItem
    {
        New
    }
}
