#region Using directives

using System.Globalization;
using System.Threading;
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


        [Fact]
        public void FormatAsCurrencyShowsTheGivenDigits()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                decimal? value = 1234.567m;
                Assert.Equal("$1,235", value.FormatAsCurrency(true, 0));
                Assert.Equal("1,234.567", value.FormatAsCurrency(false, 3));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
