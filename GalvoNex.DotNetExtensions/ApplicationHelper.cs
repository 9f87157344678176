#region Using directives

using System;
using System.IO;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Facts about the application: its title, its folders and whether it traces.
    /// </summary>
    public static class ApplicationHelper
    {
        /// <summary>
        ///     Title of the application as the user sees it.
        /// </summary>
        [NotNull] public const string ApplicationFriendlyTitle = "Atlas Subtitler";


        /// <summary>
        ///     When <c>true</c> trace lines are written to the log.
        /// </summary>
        public static bool Trace { get; set; }


        /// <summary>
        ///     The application's folder in the user's application data. It is created when missing.
        /// </summary>
        [NotNull]
        public static string AppDataDirectory
        {
            get
            {
                var directory = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationFriendlyTitle);
                Directory.CreateDirectory(directory);
                return directory;
            }
        }


        /// <summary>
        ///     The folder of this assembly, where the language files lie.
        /// </summary>
        [NotNull]
        public static string ProjectDirectory
        {
            get { return Paths.GetDirectory(typeof(ApplicationHelper).Assembly.Location); }
        }
    }
}
