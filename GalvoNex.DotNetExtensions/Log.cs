/*
 * Appends timestamped lines to a log file in the application data directory; the path is computed
 * on the first call and reused afterwards.
 */
using System;
using System.IO;
using GalvoNex.DotNetExtensions;

namespace GalvoNex.DotNetExtensions
{
  internal static class Log
  {
    internal static string logPathName;

    internal static void Info(string message)
    {
      if (logPathName == null)  
      {
        logPathName = Path.Combine(ApplicationHelper.AppDataDirectory, "ExplorerExtension.log");
      }

      // Each call opens, appends to and closes the file. An I/O failure propagates to the caller.
      File.AppendAllText(logPathName, DateTime.Now.ToString() + "  " + message + Environment.NewLine);
    }

    internal static void Exception(Exception ex)
    {
      Info(ex.ToString() + Environment.NewLine + ex.StackTrace + Environment.NewLine);
    }
  }
}
