/*
 * Counts running processes whose executable path matches a given full path, ignoring case, by
 * reading each process's image name through the Win32 QueryFullProcessImageName call;
 * IsProcessRunningByFullPath turns that count into a yes/no answer.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace PCFresh.Helper;

public sealed class ProcessHelper
{
    // COULD be slow!!!
    public static int CountProcessesByFullPath(string fullExePath)
    {
        int counter = 0;

        foreach (Process p in Process.GetProcesses())
        {
            // Reading the handle of a protected or already exited process can throw, so such
            // processes are skipped rather than ending the scan.
            try
            {
                if (string.Equals(GetProcessPath(p), fullExePath, StringComparison.OrdinalIgnoreCase))
                {
                    counter++;
                }
            }
            catch { }

            p.Dispose();
        }

        return counter;
    }

    public static bool IsProcessRunningByFullPath(string fullExePath)
    {
        return CountProcessesByFullPath(fullExePath) > 0;
    }

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool QueryFullProcessImageName(IntPtr hProcess, int flags, StringBuilder exeName, ref int size);


    private static string GetProcessPath(Process process)
    {
        // The buffer holds up to 1024 characters; capacity goes in as the buffer size and comes
        // back as the path length.
        StringBuilder sb = new(1024);
        int capacity = sb.Capacity;
        return QueryFullProcessImageName(process.Handle, 0, sb, ref capacity) ? sb.ToString() : null;
    }

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool CloseHandle(IntPtr hObject);
}
