using AbStartup.Enums;

namespace AbStartup.Interfaces
{
    /// <summary>
    /// A program that Windows starts at logon.
    /// </summary>
    public interface IAutostartEntry
    {
        string Name { get; }

        /// <summary>
        /// The program's file, without quotes or parameters.
        /// </summary>
        string Path { get; }

        /// <summary>
        /// The program's file followed by its parameters.
        /// </summary>
        string PathWithParameter { get; }

        Location Location { get; }

        Status Status { get; }

        void Delete();

        /// <summary>
        /// Deactivates the entry (moves it into an <c>AutorunsDisabled</c> subkey or subfolder, or disables
        /// the task) or activates it again.
        /// </summary>
        void ChangeStatus(Status status);
    }
}
