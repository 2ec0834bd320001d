using AbStartup.Enums;
using AbStartup.Interfaces;

namespace AbStartup.Models
{
    /// <summary>
    /// What the autostart entries of every source share.
    /// </summary>
    public abstract class AutostartEntry : IAutostartEntry
    {
        /// <summary>
        /// The subkey or subfolder that holds deactivated entries (the name the Autoruns tool uses).
        /// </summary>
        internal const string DisabledName = "AutorunsDisabled";

        protected AutostartEntry(string name, string path, string arguments)
        {
            Name = name;
            Path = path;
            PathWithParameter = string.IsNullOrWhiteSpace(arguments) ? path : path + " " + arguments.Trim();
        }

        public string Name { get; }

        public string Path { get; }

        public string PathWithParameter { get; }

        public abstract Location Location { get; }

        public Status Status { get; protected set; }

        public abstract void Delete();

        public abstract void ChangeStatus(Status status);
    }
}
