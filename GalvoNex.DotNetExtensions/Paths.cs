#region Using directives

using System.IO;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Helpers for file and folder paths.
    /// </summary>
    public static class Paths
    {
        /// <summary>
        ///     Prefix that lets Windows' file functions accept paths longer than MAX_PATH.
        /// </summary>
        private const string LongPathPrefix = @"\\?\";


        /// <summary>
        ///     Gets the folder part of a path.
        /// </summary>
        /// <param name="path">path of a file or folder</param>
        /// <returns>the folder that holds <paramref name="path" /></returns>
        [CanBeNull]
        public static string GetDirectory([CanBeNull] string path)
        {
            return Path.GetDirectoryName(path);
        }


        /// <summary>
        ///     Gets the path in the form that <see cref="File" /> and <see cref="Directory" /> accept past MAX_PATH:
        ///     a path longer than 259 characters for a file, or 247 for a folder, gets the "\\?\" prefix.
        /// </summary>
        /// <param name="path">the full path</param>
        /// <param name="isFile"><c>true</c> when the path names a file, <c>false</c> for a folder</param>
        /// <returns>the path, prefixed when it is long</returns>
        [NotNull]
        public static string L([NotNull] string path, bool isFile)
        {
            return path.Length > (isFile ? 259 : 247) ? LongPathPrefix + path : path;
        }
    }
}
