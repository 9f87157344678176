/*
 * Tests RegistryHelper on real registry keys under HKCU and HKCR. It covers writing, reading,
 * finding and deleting by path strings, and registering and unregistering shell commands. Each
 * test uses a key name with a fresh Guid and removes its keys in finally. DeleteSubKeyTree there
 * is called with false, so cleanup doesn't throw when a key is already gone.
 */
#region Using directives

using System;
using Microsoft.Win32;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class RegistryHelperTests
    {
        [Fact]
        public void PutsReadsFindsAndDeletesValuesByPath()
        {
            // The "N" format gives 32 hex digits without dashes, so the name is one plain key
            // segment.
            var keyName = "GalvoNexTests" + Guid.NewGuid().ToString("N");
            var path = @"HKCU\" + keyName;
            try
            {
                // Intermediate keys such as "Sub" are created as needed, and the last segment is
                // the value name.
                RegistryHelper.PutValue(path + @"\Sub\Title", "Atlas");
                RegistryHelper.PutValue(path + @"\Count", 3);

                Assert.Equal("Atlas", RegistryHelper.GetNodeOrValue(path + @"\Sub\Title"));
                // A path through a missing key gives null rather than an exception.
                Assert.Null(RegistryHelper.GetNodeOrValue(path + @"\Missing\Title"));
                // The full root name works as well as "HKCU", and a path to a key returns the
                // RegistryKey itself, which the using block closes.
                using (var node = (RegistryKey)RegistryHelper.GetNodeOrValue(@"HKEY_CURRENT_USER\" + keyName))
                {
                    // HasSubNode checks subkeys and ValueExists checks values, so "Count" counts
                    // only as a value.
                    Assert.True(node.HasSubNode("Sub"));
                    Assert.False(node.HasSubNode("Other"));
                    Assert.True(node.ValueExists("Count"));
                }

                // Delete returns true when it removed something and false when the value was
                // already gone.
                Assert.True(RegistryHelper.Delete(path + @"\Count"));
                Assert.False(RegistryHelper.Delete(path + @"\Count"));
                Assert.Null(RegistryHelper.GetNodeOrValue(path + @"\Count"));
                // Root names can be abbreviated and matched in lowercase.
                Assert.Same(Registry.LocalMachine, RegistryHelper.FindRootNode("hklm"));
                Assert.Same(Registry.Users, RegistryHelper.FindRootNode("HKEY_USERS"));
                // An unknown root gives null.
                Assert.Null(RegistryHelper.FindRootNode("HKXX"));
                // Deleting the key path removes the whole key, even though "Sub" with its value
                // still exists under it.
                Assert.True(RegistryHelper.Delete(path));
                Assert.Null(RegistryHelper.GetNodeOrValue(path));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(keyName, false);
            }
        }


        [Fact]
        public void RegistersAndUnregistersShellCommands()
        {
            // The name is lowercase and unique, and it is used as both a file extension and a
            // class name.
            var name = "galvonextest" + Guid.NewGuid().ToString("N");
            try
            {
                // The extension is linked to a class named after it with "file" appended. The verb
                // is added under that class with its display text and command line.
                RegistryHelper.RegisterCommandForExtension("." + name, "open", "Open in Atlas", "atlas.exe \"%1\"");
                RegistryHelper.RegisterCommand(name + ".folder", "show", "Show in Atlas", "atlas.exe /show");

                // A path that ends in a backslash reads the key's default value. Here that is the
                // class name stored for the extension.
                Assert.Equal(name + "file", RegistryHelper.GetNodeOrValue(@"HKCR\." + name + @"\"));
                Assert.Equal("Open in Atlas", RegistryHelper.GetNodeOrValue(@"HKCR\" + name + @"file\shell\open\"));
                Assert.Equal("atlas.exe \"%1\"", RegistryHelper.GetNodeOrValue(@"HKCR\" + name + @"file\shell\open\command\"));
                // RegisterCommand writes the verb directly under the given class, with no
                // extension link.
                Assert.Equal("atlas.exe /show", RegistryHelper.GetNodeOrValue(@"HKCR\" + name + @".folder\shell\show\command\"));

                // Unregistering removes the verb key. The finally block still removes the
                // extension and class keys.
                RegistryHelper.UnregisterCommandForExtension("." + name, "open");
                RegistryHelper.UnregisterCommand(name + ".folder", "show");

                Assert.Null(RegistryHelper.GetNodeOrValue(@"HKCR\" + name + @"file\shell\open"));
                Assert.Null(RegistryHelper.GetNodeOrValue(@"HKCR\" + name + @".folder\shell\show"));
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree("." + name, false);
                Registry.ClassesRoot.DeleteSubKeyTree(name + "file", false);
                Registry.ClassesRoot.DeleteSubKeyTree(name + ".folder", false);
            }
        }
    }
}
