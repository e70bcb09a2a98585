/*
 * Checks AssociationManager by reading back the registry keys it writes under HKEY_CLASSES_ROOT.
 * Each test uses its own ProgIDs and extensions, because keys persist across the tests in one
 * registry folder and shared names would let one test see another's entries.
 */
using Microsoft.Win32;
using Utils.FileAssociation;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Runs against Mono's file-based registry; the test command points MONO_REGISTRY_PATH at a new
    /// temporary folder, so no key is left behind.
    /// </summary>
    public class AssociationManagerTests
    {
        /// <summary>
        /// Gives the default value of progId\shell\open\command, which is the command of the open
        /// verb, or null when that key is absent.
        /// </summary>
        private static string OpenCommand(string progId)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command"))
            {
                return key == null ? null : (string)key.GetValue("");
            }
        }

        [Fact]
        public void AssociateRegistersExtensionsAndReplacesTheOpenCommand()
        {
            var manager = new AssociationManager();
            // CheckAssociation lists the given extensions that are not yet tied to the ProgID;
            // before any association, that is both of them.
            Assert.Equal(new[] { ".utila", ".utilb" }, manager.CheckAssociation("Utils.TestA", ".utila", ".utilb"));

            manager.Associate("Utils.TestA", "/usr/bin/viewer %1", ".utila", ".utilb");
            Assert.Empty(manager.CheckAssociation("Utils.TestA", ".utila", ".utilb"));
            Assert.Equal("/usr/bin/viewer %1", OpenCommand("Utils.TestA"));

            // A second Associate with the same ProgID overwrites the open command, even when it is
            // given fewer extensions.
            manager.Associate("Utils.TestA", "/usr/bin/editor %1", ".utila");
            Assert.Equal("/usr/bin/editor %1", OpenCommand("Utils.TestA"));
        }

        [Fact]
        public void AssociateRepointsAnExtensionOwnedByAnotherProgram()
        {
            var manager = new AssociationManager();
            // An extension that already points at another ProgID counts as unassociated, and
            // Associate repoints it.
            manager.Associate("Utils.Other", "other %1", ".utilc");
            Assert.Equal(new[] { ".utilc" }, manager.CheckAssociation("Utils.TestC", ".utilc"));

            manager.Associate("Utils.TestC", "mine %1", ".utilc");
            Assert.Empty(manager.CheckAssociation("Utils.TestC", ".utilc"));
            Assert.Equal("Utils.TestC", new FileAssociationInfo(".utilc").ProgID);
        }

        [Fact]
        public void AssociateWithExtensionsOnlyMakesNoProgramEntry()
        {
            // The overload without a command only sets the extensions' default values; it creates
            // no ProgID key.
            new AssociationManager().Associate("Utils.TestD", new[] { ".utild" });

            Assert.Equal("Utils.TestD", new FileAssociationInfo(".utild").ProgID);
            Assert.False(new ProgramAssociationInfo("Utils.TestD").Exists);
        }
    }
}
