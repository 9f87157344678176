/*
 * Tests that Log.Info appends a line to a log file in the application data directory, made of a
 * current timestamp, two spaces and the message.
 */
#region Using directives

using System;
using System.IO;
using System.Linq;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class LogTests
    {
        [Fact]
        public void InfoAppendsATimestampedLine()
        {
            // The test expects the log under this exact file name.
            var logPath = Path.Combine(ApplicationHelper.AppDataDirectory, "ExplorerExtension.log");
            // The Guid makes the message unique, so the last line can only come from this call.
            var message = "Log test " + Guid.NewGuid();

            Log.Info(message);

            var line = File.ReadAllLines(logPath).Last();
            Assert.EndsWith("  " + message, line);
            // Cutting off the message and the two-space separator leaves the timestamp text.
            var stamp = DateTime.Parse(line.Substring(0, line.Length - message.Length - 2));
            // Duration makes the check work whether the stamp is a little before or after now.
            Assert.True((DateTime.Now - stamp).Duration() < TimeSpan.FromMinutes(1));
        }
    }
}
