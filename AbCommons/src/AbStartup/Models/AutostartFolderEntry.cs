/*
 * Models one file in a Startup folder. A .lnk file is read through ShortcutReader for its target
 * and parameters, and any other file is its own target. PathToShortcut and Status always change
 * together through SetPath, which reads the status from the name of the containing folder. A file
 * found inside AutorunsDisabled therefore starts out deactivated.
 */
using System;
using System.IO;
using AbStartup.Enums;

namespace AbStartup.Models
{
    /// <summary>
    /// A file in a Startup folder; a shortcut's <c>Path</c> is its target. A deactivated one sits in the
    /// folder's <c>AutorunsDisabled</c> subfolder.
    /// </summary>
    public class AutostartFolderEntry : AutostartEntry
    {
        /// <summary>
        /// Only names ending in .lnk, in any case, are parsed; any other file passes itself as
        /// target with no parameters.
        /// </summary>
        internal AutostartFolderEntry(string pathToShortcut)
            : this(pathToShortcut, pathToShortcut.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase)
                ? ShortcutReader.Read(pathToShortcut) : (pathToShortcut, null))
        {
        }

        /// <summary>
        /// When ShortcutReader names no local target, Path falls back to the shortcut file itself.
        /// </summary>
        private AutostartFolderEntry(string pathToShortcut, (string Target, string Arguments) link)
            : base(System.IO.Path.GetFileNameWithoutExtension(pathToShortcut), link.Target ?? pathToShortcut, link.Arguments)
        {
            SetPath(pathToShortcut);
        }

        public override Location Location => Location.AUTOSTARTFOLDER;

        /// <summary>
        /// The file in the Startup folder.
        /// </summary>
        public string PathToShortcut { get; private set; }

        public override void Delete()
        {
            File.Delete(PathToShortcut);
        }

        public override void ChangeStatus(Status status)
        {
            string folder = System.IO.Path.GetDirectoryName(PathToShortcut);
            // Only a real switch moves the file: Activated to Deactivated goes into the
            // AutorunsDisabled subfolder, and Deactivated to Activated goes up to its parent.
            // Delayed, or the status the entry already has, returns without change.
            string target = status == Status.Deactivated && Status == Status.Activated ? System.IO.Path.Combine(folder, DisabledName)
                : status == Status.Activated && Status == Status.Deactivated ? System.IO.Path.GetDirectoryName(folder)
                : null;
            if (target == null)
            {
                return;
            }

            Directory.CreateDirectory(target);
            target = System.IO.Path.Combine(target, System.IO.Path.GetFileName(PathToShortcut));
            // SetPath runs only after the move, so if File.Move throws, the path and status stay
            // as they were.
            File.Move(PathToShortcut, target);
            SetPath(target);
        }

        private void SetPath(string pathToShortcut)
        {
            PathToShortcut = pathToShortcut;
            Status = string.Equals(System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(pathToShortcut)), DisabledName, StringComparison.OrdinalIgnoreCase)
                ? Status.Deactivated : Status.Activated;
        }
    }
}
