/*
 * Reads, writes and deletes Windows registry keys and values through backslash-separated paths
 * such as "HKCU\Software\App\Name", whose first segment names a root hive. Absolute-path overloads
 * resolve the root with FindRootNode and hand the remainder to the node-relative overloads, which
 * recurse one key segment at a time and close each intermediate key after the recursive call
 * returns. In these paths the last segment is a subkey or a value name. The shell helpers build or
 * remove the HKEY_CLASSES_ROOT layout of "shell\verb\command" keys, where each key's default value
 * holds the menu title or the command line.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace GalvoNex.DotNetExtensions
{
    public static class RegistryHelper
    {
        /// <summary>
        /// Matching is case-insensitive because of ToUpper, and both short and long hive names are
        /// accepted; any other name, including hives not listed here, yields null.
        /// </summary>
        public static RegistryKey FindRootNode(string rootName)
        {
            switch (rootName.ToUpper())
            {
                case "HKCR":
                case "HKEY_CLASSES_ROOT":
                    return Registry.ClassesRoot;

                case "HKCC":
                case "HKEY_CURRENT_CONFIG":
                    return Registry.CurrentConfig;

                case "HKCU":
                case "HKEY_CURRENT_USER":
                    return Registry.CurrentUser;

                case "HKLM":
                case "HKEY_LOCAL_MACHINE":
                    return Registry.LocalMachine;

                case "HKU":
                case "HKEY_USERS":
                    return Registry.Users;
            }
            return null;
        }

        /// <summary>
        /// Opens the subkey read-only only to test for its existence, then closes it at once.
        /// </summary>
        public static bool HasSubNode(this RegistryKey node, string name)
        {
            var subNode = node.OpenSubKey(name);
            if (subNode != null)
            {
                subNode.Close();
            }
            return subNode != null;
        }

        /// <summary>
        /// An empty or null path returns the default (unnamed) value of node, not node itself. For
        /// "Software\App\Version", "Software" is opened, the call recurses on "App\Version", then
        /// on "Version". The last segment is tried first as a subkey and then as a value, so a
        /// subkey shadows a value with the same name. A returned RegistryKey stays open and is the
        /// caller's to close.
        /// </summary>
        public static object GetNodeOrValue(RegistryKey node, string path = null, bool writable = false)
        {
            if (string.IsNullOrEmpty(path))
            {
                return node.GetValue(null);
            }
            // The path contains at least one '\'
            var i = path.IndexOf('\\');
            if (i != -1)
            {
                // So we have to go a subkey down, but are we searching for a node or just a value?

                // Get the subnode first
                var subKeyPath = path.Substring(0, i);
                // The writable flag is applied to every intermediate key, not just the final one.
                var subKey = node.OpenSubKey(subKeyPath, writable);
                if (subKey == null)
                {
                    return null;
                }
                // Find the rest of the path
                var restOfPath = path.Substring(i + 1, path.Length - i - 1);
                var childNode = GetNodeOrValue(subKey, restOfPath, writable);
                subKey.Close();
                return childNode;
            }
            object value = node.OpenSubKey(path, writable);
            if (value == null)
            {
                value = node.GetValue(path);
            }
            return value;
        }

        /// <summary>
        /// The assertion requires at least one backslash, so a bare "HKCU" is rejected, while
        /// "HKCU\" gives an empty remainder and thus the root's default value.
        /// </summary>
        public static object GetNodeOrValue(string absolutePath, bool writable = false)
        {
            var parts = absolutePath.Split('\\');
            Assertions.Assert(parts.Length >= 2, "Path contains at least 2 parts");

            // First part is the name of the root node
            var rootNode = FindRootNode(parts[0]);
            Assertions.Assert(rootNode != null, "Root node identified");
            // Find the rest of the path
            var restOfPath = absolutePath.Rest(parts[0].Length + 1);
            return GetNodeOrValue(rootNode, restOfPath, writable);
        }

        /// <summary>
        /// Contains uses the default string comparer, so the name must match exactly, including
        /// case.
        /// </summary>
        public static bool ValueExists(this RegistryKey node, string valueName)
        {
            return node.GetValueNames().Contains(valueName);
        }

        /// <summary>
        /// The final path segment is the value name, and an empty path sets node's default value.
        /// For "A\B\Name", A and then B are opened writable, or created if missing and allowed, and
        /// "Name" is set on B.
        /// </summary>
        public static void PutValue(RegistryKey node, string path, object value, bool createNonExistingSubKeys = true)
        {
            if (string.IsNullOrEmpty(path))
            {
                node.SetValue(null, value);
                return;
            }
            // The path contains at least one '\'
            var i = path.IndexOf('\\');
            if (i != -1)
            {
                // So we have to go a subkey down
                // Get the subnode first
                var subKeyPath = path.Substring(0, i);
                var subKey = node.OpenSubKey(subKeyPath, true);
                if (subKey == null)
                {
                    if (createNonExistingSubKeys)
                    {
                        subKey = node.CreateSubKey(subKeyPath);
                    }
                    else
                    {
                        // Thrown only when createNonExistingSubKeys is false and an intermediate
                        // subkey is absent.
                        throw new FileNotFoundException(Translator.T("The subkey '{0}' in path \"{1}\" of node '{2}' doesn't exist", subKeyPath, path, node));
                    }
                }
                // Find the rest of the path
                var restOfPath = path.Substring(i + 1, path.Length - i - 1);
                PutValue(subKey, restOfPath, value, createNonExistingSubKeys);
                subKey.Close();
            }
            else
            {
                node.SetValue(path, value);
            }
        }

        /// <summary>
        /// Unlike the absolute GetNodeOrValue, there is no parts-count check here, so a path
        /// without a backslash goes straight to FindRootNode and Rest.
        /// </summary>
        public static void PutValue(string absolutePath, object value, bool createNonExistingSubKeys = true)
        {
            var parts = absolutePath.Split('\\');
            // First part is the name of the root node
            var rootNode = FindRootNode(parts[0]);
            Assertions.Assert(rootNode != null, Translator.T("Root node identified"));
            // Find the rest of the path
            var restOfPath = absolutePath.Rest(parts[0].Length + 1);
            PutValue(rootNode, restOfPath, value, createNonExistingSubKeys);
        }

        /// <summary>
        /// The parent is derived from node.Name, a full path such as
        /// "HKEY_CURRENT_USER\Software\X", by splitting on the last backslash. This gives the
        /// parent "HKEY_CURRENT_USER\Software" and the child "X". A parent that is a bare hive name
        /// is matched by FindRootNode. Any other parent is opened writable through GetNodeOrValue.
        /// </summary>
        public static void Delete(this RegistryKey node)
        {
            var absolutePath = node.Name;
            var absolutePathOfParent = Path.GetDirectoryName(absolutePath);
            var nameOfNode = Path.GetFileName(absolutePath);
            var parent = FindRootNode(absolutePathOfParent) ?? (RegistryKey)GetNodeOrValue(absolutePathOfParent, true);
            Assertions.Assert(parent != null, "Parent found");
            // node is closed before its key tree is deleted through the parent.
            node.Close();
            parent.DeleteSubKeyTree(nameOfNode);
            parent.Close();
        }

        /// <summary>
        /// Delete a node or a registry value
        /// </summary>
        /// <param name="absolutePath">Path to the registry node or value</param>
        /// <returns>true, if something got deleted</returns>
        public static bool Delete(string absolutePath)
        {
            var result = false;
            var parts = absolutePath.Split('\\');
            // First part is the name of the root node
            if (parts.Length >= 2)
            {
                var rootNode = FindRootNode(parts[0]);
                if (rootNode != null)
                {
                    // Find the rest of the path
                    var restOfPath = absolutePath.Rest(parts[0].Length + 1);
                    // A subkey is tried first. The read-only key opened here is closed inside the
                    // Delete extension.
                    var node = rootNode.OpenSubKey(restOfPath);
                    if (node != null)
                    {
                        node.Delete();
                        result = true;
                    }
                    else
                    {
                        // If no subkey matches, the last segment is treated as a value name. For
                        // "HKCU\Software\App\Setting", the parent is "Software\App" and the value
                        // is "Setting".
                        var pathOfParent = Path.GetDirectoryName(restOfPath);
                        var nameOfValue = Path.GetFileName(restOfPath);
                        // When the parent path is not visible, the value is looked up on the hive
                        // itself. That root key is then left open, as the matching check before
                        // Close shows.
                        node = pathOfParent.IsVisible() ? rootNode.OpenSubKey(pathOfParent, true) : rootNode;
                        if ((node != null) && node.ValueExists(nameOfValue))
                        {
                            node.DeleteValue(nameOfValue);
                            result = true;
                        }
                        if (pathOfParent.IsVisible() && (node != null))
                        {
                            node.Close();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Register a command so that it shows up in the context menu of files with the given extension
        /// </summary>
        public static void RegisterCommandForExtension(string extension, string verb, string title, string command)
        {
            // extension is expected with its leading character, normally a dot, because
            // Substring(1) drops it. For example, ".txt" without a default value becomes the file
            // type "txtfile". CreateSubKey opens keys that already exist, so existing
            // registrations are reused.
            var extensionNode = Registry.ClassesRoot.CreateSubKey(extension);
            var fileType = (string)extensionNode.GetValue(null);
            if (fileType == null)
            {
                fileType = extension.Substring(1) + "file";
                extensionNode.SetValue(null, fileType);
            }
            var fileNode = Registry.ClassesRoot.CreateSubKey(fileType);
            var shellNode = fileNode.CreateSubKey("shell");
            var verbNode = shellNode.CreateSubKey(verb);
            // The verb key's default value is the menu title, and the default value of its
            // "command" subkey is the command line.
            verbNode.SetValue(null, title);
            var commandNode = verbNode.CreateSubKey("command");
            commandNode.SetValue(null, command);
            // Keys are closed in reverse order of opening.
            commandNode.Close();
            verbNode.Close();
            shellNode.Close();
            fileNode.Close();
            extensionNode.Close();
        }

        /// <summary>
        /// Remove a command from the context menu of files with the given extension
        /// </summary>
        public static void UnregisterCommandForExtension(string extension, string verb)
        {
            // The extension has no backslash, so this opens a read-only key, or yields null when
            // nothing matches.
            var extensionNode = (RegistryKey) GetNodeOrValue(Registry.ClassesRoot, extension);
            if (extensionNode != null)
            {
                var fileType = (string)extensionNode.GetValue(null);
                // Opened writable because a shell subkey is created and deleted beneath it.
                var fileNode = (RegistryKey)GetNodeOrValue(Registry.ClassesRoot, fileType, true);
                if (fileNode != null)
                {
                    // CreateSubKey leaves an empty "shell" key behind if none existed before.
                    var shellNode = fileNode.CreateSubKey("shell");
                    if (shellNode != null)
                    {
                        if (HasSubNode(shellNode, verb))
                        {
                            shellNode.DeleteSubKeyTree(verb);
                        }
                        shellNode.Close();
                    }
                    fileNode.Close();
                }
                extensionNode.Close();
            }
        }

        /// <summary>
        /// Register a command so that it shows up in the context menu of the given class root key
        /// </summary>
        public static void RegisterCommand(string rootKey, string verb, string title, string command)
        {
            // Same layout as RegisterCommandForExtension, but rootKey is used directly with no
            // extension-to-file-type lookup.
            var baseNode = Registry.ClassesRoot.CreateSubKey(rootKey);
            var shellNode = baseNode.CreateSubKey("shell");
            var verbNode = shellNode.CreateSubKey(verb);
            verbNode.SetValue(null, title);
            var commandNode = verbNode.CreateSubKey("command");
            commandNode.SetValue(null, command);
            commandNode.Close();
            verbNode.Close();
            shellNode.Close();
            baseNode.Close();
        }

        /// <summary>
        /// Remove a command from the context menu of the given class root key
        /// </summary>
        public static void UnregisterCommand(string rootKey, string verb)
        {
            // Both keys are opened writable, and nothing is created when rootKey or its "shell"
            // subkey is absent.
            var baseNode = Registry.ClassesRoot.OpenSubKey(rootKey, true);
            if (baseNode != null)
            {
                var shellNode = baseNode.OpenSubKey("shell", true);
                if (shellNode != null)
                {
                    if (HasSubNode(shellNode, verb))
                    {
                        shellNode.DeleteSubKeyTree(verb);
                    }
                    shellNode.Close();
                }
                baseNode.Close();
            }
        }

        /// <summary>
        /// Path.Combine joins with a backslash on Windows, so the result begins with
        /// "HKEY_CURRENT_USER", which FindRootNode accepts for the absolute-path overloads.
        /// </summary>
        public static string ApplicationNodePath => Path.Combine(@"HKEY_CURRENT_USER\Software", "DorviVik", "IxveVel");
    }
}
