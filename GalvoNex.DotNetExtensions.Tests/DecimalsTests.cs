#region Using directives

using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class DecimalsTests
    {
        [Fact]
        public void CompareDecimalsInStrings()
        {
            Assert.Equal(CompareResult.Less, Decimals.CompareDecimalsInStrings("2", "10"));
            Assert.Equal(CompareResult.Equal, Decimals.CompareDecimalsInStrings("7", " 7 "));
            Assert.Equal(CompareResult.Greater, Decimals.CompareDecimalsInStrings("-1", "-3"));
            Assert.Equal(CompareResult.NotComparable, Decimals.CompareDecimalsInStrings("1", "one"));
        }
    }
}
