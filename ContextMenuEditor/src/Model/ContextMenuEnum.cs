/*
 * Declares an enumeration whose single member, New, has the default underlying value zero.
 */
namespace ContextMenuEditor.Model
{
    public enum ContextMenuEnum
    {
        New,
    }
}
