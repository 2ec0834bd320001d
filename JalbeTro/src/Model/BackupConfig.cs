/*
 * Declares an internal class with no members, so instances carry no state.
 */
namespace JalbeTro.Model
{
    class BackupConfig
    {
    }
}
