/*
 * Exposes a backup set through four getter-only properties, including a uint identifier, which
 * cannot be negative.
 */
using System;

namespace JalbeTro.Model.RestorePoint
{
    public interface IBackupSet
    {
        DateTime CreationTime { get; }
        string Description { get; }
        uint Id { get; }
        string BackupFilePath { get; }
    }
}
