namespace JalbeTro.Model.RestorePoint
{
    /// <summary>
    /// The RestorePointType of WMI's SystemRestore.CreateRestorePoint.
    /// </summary>
    public enum RestoreType
    {
        ApplicationInstall = 0
    }
}
