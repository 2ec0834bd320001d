/*
 * Splits a registry command line into the program path and its arguments, cutting just after the
 * first ".exe". For rundll32 commands it cuts after the first ".dll" in the arguments instead.
 */
using System;

namespace OWL
{
    public class PathHelper
    {
        public static void GetPathAndArguments(string path, out string newPath, out string arguments)
        {
            // Null or empty input leaves both outputs as empty strings.
            newPath = "";
            arguments = "";

            if (!String.IsNullOrEmpty(path))
            {
                string newPathTmp = path.Trim('"');
                newPathTmp = newPathTmp.Trim(' ');

                int indexOfExe = newPathTmp.IndexOf(".exe", StringComparison.InvariantCultureIgnoreCase);
                // With no ".exe", or with ".exe" at the very end, the whole trimmed string is the
                // path. For example, app.exe %1 gives the path app.exe and the arguments %1.
                if ((indexOfExe > -1)
                    && (indexOfExe + 4 != newPathTmp.Length))
                {
                    newPath = newPathTmp.Substring(0, indexOfExe + 4);
                    arguments = newPathTmp.Substring(indexOfExe + 4);
                    arguments = arguments.Trim('"');
                    arguments = arguments.Trim(' ');

                    // For rundll32 the DLL becomes the path, so rundll32.exe x.dll,Run gives x.dll
                    // and ,Run. Without a later ".dll", the whole argument string becomes the
                    // path.
                    if (newPath.EndsWith(@"rundll32.exe", StringComparison.InvariantCultureIgnoreCase))
                    {
                        string newDllArguments = arguments.Trim('"');
                        newDllArguments = newDllArguments.Trim(' ');

                        int indexOfDll = newDllArguments.IndexOf(".dll", StringComparison.InvariantCultureIgnoreCase);
                        if ((indexOfDll > -1)
                            && (indexOfDll + 4 != newDllArguments.Length))
                        {
                            newPath = newDllArguments.Substring(0, indexOfDll + 4);
                            arguments = newDllArguments.Substring(indexOfDll + 4);
                            arguments = arguments.Trim('"');
                            arguments = arguments.Trim(' ');
                        }
                        else
                        {
                            newPath = newDllArguments;
                        }
                    }
                }
                else
                {
                    newPath = newPathTmp;
                }
            }
        }
    }
}
