/*
 * Declares native signatures for extracting an icon from a file by index and destroying an icon
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace OWL
{
    public class IconHelper
    {
        [DllImport("Shell32.dll")]
        private static extern IntPtr ExtractIcon(IntPtr hInst, string lpszExeFileName, int nIconIndex);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
    }
}
