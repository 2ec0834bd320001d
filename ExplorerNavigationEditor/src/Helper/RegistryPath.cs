/*
 * Holds registry key paths, each ending in a backslash so an ID can be appended; two share one
 * CLSID root.
 */
using System;

namespace ExplorerNavigationEditor.Helper
{
    internal class RegistryPath
    {
        internal static String FAVORITE_ENTRIES = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\Namespace\";
        internal static String CLOUDPROVIDER_ENTRIES = @"Software\Classes\CLSID\";
        internal static String LIBRARY_GROUPFOLDER = @"Software\Classes\CLSID\";
    }
}
