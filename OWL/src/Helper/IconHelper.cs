/*
 * Declares private P/Invoke bindings for pulling an icon handle out of a file and releasing it.
 */
using System.Runtime.InteropServices;

namespace OWL.Helper;

public class IconHelper
{
    [DllImport("shell32.dll", EntryPoint = "ExtractIcon")]
    private static extern nint ExtractIcon(nint hInst, string lpszExeFileName, int nIconIndex);

    [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
    private static extern bool DestroyIcon(nint hIcon);
}
