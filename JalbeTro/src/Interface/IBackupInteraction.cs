/*
 * Declares one contract member: a parameterless backup operation returning nothing.
 */
namespace JalbeTro.Interface
{
    public interface IBackupInteraction
    {
        void BackupSettings();
    }
}
