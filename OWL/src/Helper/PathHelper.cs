/*
 * Splits a command string, as stored in the registry, into an executable path and its arguments by
 * cutting after the first ".exe", ignoring case. For rundll32 commands it cuts again after the
 * first ".dll", so the DLL becomes the reported path.
 */
using System.IO;

namespace OWL.Helper;

public static class PathHelper
{
    public static bool GetPathAndArguments(string path, out string newPath, out string arguments, bool fileMustExist = false)
    {
        newPath = string.Empty;
        arguments = string.Empty;
        if (!string.IsNullOrEmpty(path))
        {
            string tempPath = path.Trim('"');
            tempPath = tempPath.Trim(' ');
            int exePos = tempPath.IndexOf(".exe", System.StringComparison.OrdinalIgnoreCase);
            // Example: "C:\app.exe" /x loses its leading quote, is cut after ".exe" to C:\app.exe,
            // and the rest trims to /x. Text without ".exe", or ending in it, is taken whole as
            // the path.
            if (exePos > -1 && exePos + 4 != tempPath.Length)
            {
                newPath = tempPath.Substring(0, exePos + 4);
                arguments = tempPath.Substring(exePos + 4);
                arguments = arguments.Trim('"');
                arguments = arguments.Trim(' ');
                // Example: rundll32.exe shell32.dll,Control_RunDLL gives path shell32.dll and
                // arguments ,Control_RunDLL.
                if (newPath.EndsWith("rundll32.exe", System.StringComparison.OrdinalIgnoreCase))
                {
                    string subPath = arguments.Trim('"');
                    subPath = subPath.Trim(' ');
                    int dllPos = subPath.IndexOf(".dll", System.StringComparison.OrdinalIgnoreCase);
                    if (dllPos > -1 && dllPos + 4 != subPath.Length)
                    {
                        newPath = subPath.Substring(0, dllPos + 4);
                        arguments = subPath.Substring(dllPos + 4);
                        arguments = arguments.Trim('"');
                        arguments = arguments.Trim(' ');
                    }
                    else
                    {
                        newPath = subPath;
                    }
                }
            }
            else
            {
                newPath = tempPath;
            }
        }
        // Null or empty input fails, and with fileMustExist the extracted path must also exist on
        // disk.
        return !string.IsNullOrEmpty(newPath) && (!fileMustExist || File.Exists(newPath));
    }
}
