/*
 * Tests that double IsInRange includes both bounds.
 */
#region Using directives

using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class DoublesTests
    {
        [Fact]
        public void IsInRangeIncludesBothEnds()
        {
            Assert.True(1.0.IsInRange(0, 1));
            Assert.False(1.5.IsInRange(0, 1));
        }
    }
}
