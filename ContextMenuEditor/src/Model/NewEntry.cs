/*
 * Describes one extension's New-menu entry and keeps the writable extension key opened by the
 * controller.
 */
using Microsoft.Win32;

namespace ContextMenuEditor.Model
{
    public class NewEntry
    {
        public RegistryKey RegKey { get; set; }
        public string ExtensionName { get; set; }
        public string DefaultApplicationPath { get; set; }
        public bool IsEnabled { get; set; }
    }
}
