/*
 * Seeds one autostart entry of each kind under a per-instance id, then checks how the autostart
 * controller lists, toggles, deletes and creates them. The constructor points the user's Startup
 * shell folder at a fresh folder, writes a Run value and a machine RunOnce value, and drops a
 * hand-built shortcut into that folder. Every helper filters the controller's full listing by the
 * id suffix, so entries left by other instances or runs are ignored. xUnit builds a new instance
 * for each test, so each test gets its own id and its own seeds.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using AbStartup;
using AbStartup.Enums;
using AbStartup.Interfaces;
using AbStartup.Models;
using Microsoft.Win32;
using Xunit;

namespace PCFresh.Tests
{
    public class AutostartTests
    {
        private const string Run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// Eight hex digits of a new GUID, appended to every seeded name so Entries can tell this
        /// instance's entries apart.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string _startup;

        public AutostartTests()
        {
            TestEnvironment.Init();
            _startup = Path.Combine(TestEnvironment.Root, "startup-" + _id);
            Directory.CreateDirectory(_startup);
            // With the per-user Startup folder pointed at the new folder, the shortcut written
            // below is the only startup-folder entry carrying this id.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders"))
            {
                key.SetValue("Startup", _startup);
            }

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Run))
            {
                // The quoted target contains a space and is followed by an argument, and the value
                // is ExpandString. This lets the round-trip test check that re-activation keeps
                // both the text and the value kind.
                key.SetValue("tool" + _id, "\"/opt/pcf tool/tool.exe\" --min", RegistryValueKind.ExpandString);
            }

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Run + "Once"))
            {
                key.SetValue("once" + _id, "/opt/once.exe");
            }

            WriteShortcut(Path.Combine(_startup, "link" + _id + ".lnk"), "/opt/linked.exe", "-a");
        }

        /// <summary>
        /// A shell link with a local base path and arguments ([MS-SHLLINK]).
        /// </summary>
        private static void WriteShortcut(string file, string target, string arguments)
        {
            using (var writer = new BinaryWriter(File.Create(file)))
            {
                byte[] path = Encoding.ASCII.GetBytes(target + "\0");
                // 0x4C is an int literal, so this writes four bytes. With the 16 GUID bytes and
                // the 4 flag bytes the header reaches 0x18 bytes, and the zero fill of 0x4C - 0x18
                // = 52 bytes pads it to 0x4C.
                writer.Write(0x4C);
                writer.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                writer.Write(0x02 | 0x20 | 0x80);
                writer.Write(new byte[0x4C - 0x18]);
                // Seven ints make a 0x1C-byte block header, and the first of them is the block's
                // full size: the header, the path and the extra zero byte written after it. For
                // "/opt/linked.exe" the path is 16 bytes with its terminator, so the size is 28 +
                // 16 + 1 = 45 and the last offset, 44, points at that extra zero byte.
                foreach (int value in new[] { 0x1C + path.Length + 1, 0x1C, 1, 0, 0x1C, 0, 0x1C + path.Length })
                {
                    writer.Write(value);
                }

                writer.Write(path);
                writer.Write((byte)0);
                // The argument string is written as a character count followed by UTF-16 text, so
                // "-a" gives a count of 2 followed by 4 bytes.
                writer.Write((ushort)arguments.Length);
                writer.Write(Encoding.Unicode.GetBytes(arguments));
            }
        }

        /// <summary>
        /// A fresh controller on each call re-reads the registry and the folder, so each call sees
        /// the effects of earlier changes.
        /// </summary>
        private IAutostartEntry[] Entries(bool onlyActivated = false) =>
            new AbStartupController().GetAutostartEntries(onlyActivated).Items.Where(e => e.Name.EndsWith(_id)).ToArray();

        /// <summary>
        /// Single throws when the entry is missing or listed twice, which makes every lookup an
        /// assertion as well.
        /// </summary>
        private IAutostartEntry Entry(string name) => Entries().Single(e => e.Name == name + _id);

        [Fact]
        public void ListsRunKeysAndStartupFolder()
        {
            var tool = (RegistryEntry)Entry("tool");
            Assert.Equal("/opt/pcf tool/tool.exe", tool.Path);
            Assert.Equal("/opt/pcf tool/tool.exe --min", tool.PathWithParameter);
            Assert.EndsWith(@"\Run", tool.RegistryKey.Name, StringComparison.OrdinalIgnoreCase);
            Assert.Equal(Status.Activated, tool.Status);

            var once = (RegistryEntry)Entry("once");
            Assert.Matches(@"(?i)\bRunOnce\b", once.RegistryKey.Name);
            Assert.Equal("/opt/once.exe", once.Path);

            var link = (AutostartFolderEntry)Entry("link");
            Assert.Equal(Location.AUTOSTARTFOLDER, link.Location);
            Assert.Equal("/opt/linked.exe -a", link.PathWithParameter);
            Assert.Equal(Path.Combine(_startup, "link" + _id + ".lnk"), link.PathToShortcut);

            // The registry-only controller sees the Run and RunOnce values but not the shortcut,
            // hence two.
            Assert.Equal(2, new RegistryStartupController().GetAutostartEntries(false).Items.Count(e => e.Name.EndsWith(_id)));
        }

        [Theory]
        [InlineData("tool")]
        [InlineData("link")]
        public void DeactivatedEntryCanBeActivatedAgain(string name)
        {
            Entry(name).ChangeStatus(Status.Deactivated);

            var deactivated = Entry(name);
            Assert.Equal(Status.Deactivated, deactivated.Status);
            // A deactivated entry is expected somewhere named AutorunsDisabled: in its registry
            // key's name, or in the shortcut's path for a folder entry.
            Assert.Matches(@"(?i)\bAutorunsDisabled\b", (deactivated as RegistryEntry)?.RegistryKey.Name ?? ((AutostartFolderEntry)deactivated).PathToShortcut);
            Assert.DoesNotContain(Entries(true), e => e.Name == name + _id);

            deactivated.ChangeStatus(Status.Activated);

            Assert.Equal(Status.Activated, Entry(name).Status);
            // Whichever entry was toggled, the Run value must come back with its full command line
            // and, below, with its ExpandString kind.
            Assert.Equal("/opt/pcf tool/tool.exe --min", Entries().Single(e => e.Name == "tool" + _id).PathWithParameter);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Run))
            {
                Assert.Equal(RegistryValueKind.ExpandString, key.GetValueKind("tool" + _id));
            }
        }

        [Theory]
        [InlineData("once")]
        [InlineData("link")]
        public void DeletedEntryIsGone(string name)
        {
            Entry(name).Delete();

            Assert.DoesNotContain(Entries(), e => e.Name == name + _id);
        }

        [Fact]
        public void CreatedRunEntryIsListed()
        {
            // The created entry's Path keeps only the executable; the "/s" argument is split off.
            new AbStartupController().CreateRegistryEntry("new" + _id, "/opt/new.exe /s");

            Assert.Equal("/opt/new.exe", Entry("new").Path);
        }
    }
}
