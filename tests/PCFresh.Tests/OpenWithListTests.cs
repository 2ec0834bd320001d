/*
 * Seeds one extension's open-with sources, runs the background scan and clean of
 * OpenWithListLogic, and checks which programs are kept. Seed registers two programs whose
 * commands point into a test folder where only owlapp.exe exists, so gone.exe is the missing one.
 * Scan waits for the Finished event, and the clean test then waits for FinishedCleaning, so Clean
 * runs only on a completed scan.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using OWL;
using OWL.Models;
using Xunit;

namespace PCFresh.Tests
{
    /// <summary>
    ///     The open-with list cleaner against a seeded registry: an installed program (a real file) and
    ///     one whose file is gone, listed in every open-with source of one extension.
    /// </summary>
    public class OpenWithListTests
    {
        private const string FileExts = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\";
        private readonly string _folder = Path.Combine(TestEnvironment.Root, "owl");

        public OpenWithListTests()
        {
            TestEnvironment.Init();
            Directory.CreateDirectory(_folder);
            // An empty file is enough, since only the file's presence sets the installed program
            // apart from the missing one.
            File.WriteAllText(Path.Combine(_folder, "owlapp.exe"), "");
        }

        /// <summary>
        ///     Lists owlapp.exe and gone.exe in HKCR\ext\OpenWithList, in the user's OpenWithList (a, b)
        ///     and in the list of the extension's perceived type (gone.exe only).
        /// </summary>
        private void Seed(string extension)
        {
            foreach (var app in new[] { "owlapp.exe", "gone.exe" })
            {
                // Both commands point into the test folder, quoted, with "%1" as the argument.
                using (var command = Registry.ClassesRoot.CreateSubKey($@"Applications\{app}\shell\open\command"))
                    command.SetValue("", $"\"{Path.Combine(_folder, app)}\" \"%1\"");
                Registry.ClassesRoot.CreateSubKey($@"{extension}\OpenWithList\{app}").Close();
            }
            using (var key = Registry.ClassesRoot.CreateSubKey(extension))
                key.SetValue("PerceivedType", extension.Substring(1) + "type");
            Registry.ClassesRoot.CreateSubKey($@"SystemFileAssociations\{extension.Substring(1)}type\OpenWithList\gone.exe").Close();
            using (var list = Registry.CurrentUser.CreateSubKey(FileExts + extension + @"\OpenWithList"))
            {
                list.SetValue("a", "owlapp.exe");
                list.SetValue("b", "gone.exe");
                // The user's list names the programs through the values a and b, ordered by
                // MRUList.
                list.SetValue("MRUList", "ab");
            }
        }

        private static OpenWithListLogic Scan()
        {
            var logic = new OpenWithListLogic(null);
            using (var finished = new ManualResetEventSlim())
            {
                // The handler is attached before Start so that a quickly finished scan is not
                // missed; a false Wait after 60 seconds fails the test.
                logic.Finished += (s, e) => finished.Set();
                logic.Start();
                Assert.True(finished.Wait(60000));
            }
            return logic;
        }

        [Fact]
        public void Start_FindsTheProgramsOfAnExtensionAndHidesTheMissingOne()
        {
            Seed(".owlscan");

            FileExtensionEntry entry = Scan().Entries.Single(e => e.Name == ".owlscan");

            var apps = entry.UniqueApplicationEntries;
            Assert.Contains(apps, a => a.Visible && a.Path == Path.Combine(_folder, "owlapp.exe"));
            Assert.Contains(apps, a => a.Name == "gone.exe");
            // gone.exe appears in several sources, and each of its entries must be hidden.
            Assert.All(apps.Where(a => a.Name == "gone.exe"), a => Assert.False(a.Visible));
        }

        [Fact]
        public void Clean_RemovesJustTheMissingProgramAndKeepsThePerceivedType()
        {
            Seed(".owlclean");
            OpenWithListLogic logic = Scan();

            using (var cleaned = new ManualResetEventSlim())
            {
                logic.FinishedCleaning += (s, e) => cleaned.Set();
                logic.Clean();
                Assert.True(cleaned.Wait(60000));
            }

            // gone.exe is removed from the extension's list and from the perceived type's list,
            // while owlapp.exe and the PerceivedType value stay.
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@".owlclean\OpenWithList\gone.exe"));
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey(@".owlclean\OpenWithList\owlapp.exe"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@"SystemFileAssociations\owlcleantype\OpenWithList\gone.exe"));
            Assert.Equal("owlcleantype", Registry.ClassesRoot.OpenSubKey(".owlclean").GetValue("PerceivedType"));
            using (var list = Registry.CurrentUser.OpenSubKey(FileExts + @".owlclean\OpenWithList"))
            {
                // Ordinal ordering puts "MRUList" before "a" because uppercase letters sort before
                // lowercase. The check means only b is gone and MRUList is rewritten to "a".
                Assert.Equal(new[] { "MRUList", "a" }, list.GetValueNames().OrderBy(n => n, System.StringComparer.Ordinal));
                Assert.Equal("a", list.GetValue("MRUList"));
            }
        }
    }
}
