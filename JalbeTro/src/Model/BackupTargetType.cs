namespace JalbeTro.Model
{
    /// <summary>
    /// What a <see cref="BackupEntry"/> changed, which decides how it is restored.
    /// </summary>
    public enum BackupTargetType
    {
        Registry,
        Service,
        Performance
    }
}
