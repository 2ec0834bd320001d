/*
 * Seeds extension keys in HKEY_CLASSES_ROOT and checks that the New-menu controller lists, creates
 * and deletes ShellNew entries. An extension counts as listed only when a ShellNew key holding a
 * value sits below it, either directly or under a subkey; Listed returns null for anything else.
 */
using System.Collections.Generic;
using System.Linq;
using ContextMenuEditor;
using ContextMenuEditor.Model;
using Microsoft.Win32;
using Xunit;

namespace PCFresh.Tests
{
    /// <summary>
    ///     The Explorer "New" menu editor against a seeded HKEY_CLASSES_ROOT.
    /// </summary>
    public class ContextMenuEditorTests
    {
        private readonly ContextEditorController _controller;

        public ContextMenuEditorTests()
        {
            TestEnvironment.Init();
            _controller = new ContextEditorController(null);
        }

        /// <summary>Creates HKCR\extension (and below it shellNewPath with NullFile/ItemName when given).</summary>
        private static void Seed(string extension, string shellNewPath = null, string itemName = null)
        {
            using (var key = Registry.ClassesRoot.CreateSubKey(extension))
            {
                // Without a ShellNew path only the bare extension key is created; CreateEntry
                // needs that key and GetEntries ignores it.
                if (shellNewPath == null)
                    return;
                using (var shellNew = key.CreateSubKey(shellNewPath))
                {
                    shellNew.SetValue("NullFile", "");
                    if (itemName != null)
                        shellNew.SetValue("ItemName", itemName);
                }
            }
        }

        private NewEntry Listed(string extension) =>
            _controller.GetEntries(ContextMenuItem.New).Cast<NewEntry>().SingleOrDefault(e => e.ExtensionName == extension);

        [Fact]
        public void GetEntries_ListsExtensionsWithAFilledShellNewAnywhereBelow()
        {
            Seed(".cmtop", "ShellNew", "Top file");
            Seed(".cmnested", @"CmNested.Document\ShellNew");
            Seed(".cmempty");
            // A ShellNew key with no values must not be enough to list the extension.
            Registry.ClassesRoot.CreateSubKey(@".cmempty\ShellNew").Close();

            // The ItemName value is what surfaces as DefaultApplicationPath.
            Assert.Equal("Top file", Listed(".cmtop").DefaultApplicationPath);
            Assert.NotNull(Listed(".cmnested"));
            Assert.Null(Listed(".cmempty"));
        }

        [Fact]
        public void CreateEntry_AddsANullFileShellNew_AndRefusesUnknownExtensions()
        {
            Seed(".cmnew");

            // The extension is given without its dot, and the entry and its key come back as
            // ".cmnew".
            var entry = (NewEntry)_controller.CreateEntry(ContextMenuItem.New, "cmnew");

            Assert.Equal(".cmnew", entry.ExtensionName);
            Assert.Equal("1", Registry.ClassesRoot.OpenSubKey(@".cmnew\ShellNew").GetValue("NullFile"));
            Assert.NotNull(Listed(".cmnew"));
            // An extension with no HKCR key is refused with KeyNotFoundException instead of being
            // created.
            Assert.Throws<KeyNotFoundException>(() => _controller.CreateEntry(ContextMenuItem.New, ".cmmissing"));
        }

        [Fact]
        public void DeleteEntry_RemovesTheShellNewKey_AlsoWhenNested()
        {
            Seed(".cmdel", "ShellNew");
            Seed(".cmdelnested", @"CmDel.Document\ShellNew");

            Assert.True(_controller.DeleteEntry(ContextMenuItem.New, Listed(".cmdel").RegKey));
            Assert.True(_controller.DeleteEntry(ContextMenuItem.New, Listed(".cmdelnested").RegKey));

            Assert.Null(Registry.ClassesRoot.OpenSubKey(@".cmdel\ShellNew"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@".cmdelnested\CmDel.Document\ShellNew"));
            Assert.Null(Listed(".cmdel"));
            // The extension key itself, which no longer has a ShellNew below it, makes DeleteEntry
            // return false.
            Assert.False(_controller.DeleteEntry(ContextMenuItem.New, Registry.ClassesRoot.OpenSubKey(".cmdel", true)));
        }
    }
}
