/*
 * Describes an Explorer entry through getter-only properties, including its name, category, item
 * type, a Windows registry key and writability.
 */
using ExplorerNavigationEditor.Model.Enums;

using Microsoft.Win32;

namespace ExplorerNavigationEditor.Model.Interface;

public interface IExplorerEntry {

    string Name { get; }

    string RegistryID { get; }

    ExplorerCategory Category { get; }

    ExplorerItemType EntryType { get; }

    RegistryKey RegKey { get; }

    bool IsWritable { get; }
}
