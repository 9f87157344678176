/*
 * Tests the int helpers: IsInRange, culture-aware Parse, MinMax clamping and IsOneOf.
 */
#region Using directives

using System;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class IntsTests
    {
        [Fact]
        public void RangeParseClampAndMembership()
        {
            Assert.True(5.IsInRange(1, 5));
            Assert.False(6.IsInRange(1, 5));
            using (new TestCulture())
            {
                // Surrounding blanks, a minus sign and the thousands separator are accepted.
                Assert.Equal(-1234, Ints.Parse(" -1,234 "));
                // A fraction is rejected with a FormatException, not rounded.
                Assert.Throws<FormatException>(() => Ints.Parse("1.5"));
            }

            // MinMax clamps: 15 drops to the upper bound 10 and -3 rises to 0.
            Assert.Equal(10, 15.MinMax(0, 10));
            Assert.Equal(0, (-3).MinMax(0, 10));
            Assert.Equal(7, 7.MinMax(0, 10));
            Assert.True(3.IsOneOf(1, 3));
            // With no candidates, IsOneOf is false.
            Assert.False(3.IsOneOf());
        }
    }
}
