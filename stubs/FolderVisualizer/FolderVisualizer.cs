// Stand-in for FolderVisualizer, the maker's separate disk-space program that ships beside
// PCFresh.exe (FolderVisualizer\FolderVisualizer.exe) and that the Mini tools' disk-space button
// starts. It lists the folders directly under the user's profile folder with the size of each,
// biggest first, and waits for Enter so that its window stays open.
using System;
using System.IO;
using System.Linq;
using System.Security;

namespace FolderVisualizer
{
    internal static class Program
    {
        private static void Main()
        {
            string profile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            Console.WriteLine(profile);
            foreach (var (name, size) in new DirectoryInfo(profile).GetDirectories()
                         .Select(d => (d.Name, Size: Size(d)))
                         .Where(f => f.Size >= 0)
                         .OrderByDescending(f => f.Size))
            {
                Console.WriteLine($"{size / 1048576.0,12:N1} MB  {name}");
            }

            Console.WriteLine("Press Enter to close.");
            Console.ReadLine();
        }

        /// <summary>
        /// The bytes of the files below the folder, walked without following links; -1 when the
        /// folder can't be read. Unreadable folders below it count for nothing.
        /// </summary>
        private static long Size(DirectoryInfo folder)
        {
            try
            {
                return folder.GetFiles().Sum(f => f.Length)
                    + folder.GetDirectories().Where(d => !d.Attributes.HasFlag(FileAttributes.ReparsePoint)).Sum(d => Math.Max(0, Size(d)));
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is IOException || e is SecurityException)
            {
                return -1;
            }
        }
    }
}
