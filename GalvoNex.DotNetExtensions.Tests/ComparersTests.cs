/*
 * Tests that Comparers.Equals treats an int from CompareTo as equal to the matching CompareResult,
 * in either argument order.
 */
#region Using directives

using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class ComparersTests
    {
        [Fact]
        public void CompareToValuesEqualCompareResults()
        {
            Assert.True(Comparers.Equals(1, CompareResult.Greater));
            Assert.True(Comparers.Equals(CompareResult.Less, -1));
            // Zero is not Less, so only the sign-matching result compares equal.
            Assert.False(Comparers.Equals(0, CompareResult.Less));
        }
    }
}
