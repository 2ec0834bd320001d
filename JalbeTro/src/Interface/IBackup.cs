namespace JalbeTro.Interface
{
    /// <summary>
    /// A backup as the lists show it: its name and what it holds.
    /// </summary>
    public interface IBackup
    {
        string Name { get; set; }

        string Description { get; set; }
    }
}
