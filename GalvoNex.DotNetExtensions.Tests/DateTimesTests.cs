/*
 * Tests DateTime.Format with named formats and with custom format strings, fixing the culture
 * where the output depends on it.
 */
#region Using directives

using System;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class DateTimesTests
    {
        [Fact]
        public void FormatsByNameOrFormatString()
        {
            var dateTime = new DateTime(2026, 12, 18, 9, 5, 7);
            // en-US is set so the culture-dependent named formats give fixed text.
            using (new TestCulture())
            {
                Assert.Equal("12/18/2026", dateTime.Format("ShortDate"));
                Assert.Equal("12/18/2026 9:05 AM", dateTime.Format("ShortDateAndShortTime"));
                // With no argument, the result is the short date plus the long time with seconds.
                Assert.Equal("12/18/2026 9:05:07 AM", dateTime.Format());
            }

            // The Iso names give the same text in any culture, so these checks run outside the
            // culture block.
            Assert.Equal("2026-12-18", dateTime.Format("IsoDate"));
            Assert.Equal("2026-12-18 09:05:07", dateTime.Format("IsoDateTime"));
            // A string that isn't a known name is used as a custom format string.
            Assert.Equal("18.12.26 09h", dateTime.Format("dd.MM.yy HH'h'"));
        }
    }
}
