/*
 * Tests the Decimals helpers. These compare numbers written in strings, format currency and
 * numbers, parse percents and blanks, and check ranges. Most checks run under TestCulture so
 * separators and symbols are fixed.
 */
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
            // The comparison is numeric: as plain text "2" would sort after "10".
            Assert.Equal(CompareResult.Less, Decimals.CompareDecimalsInStrings("2", "10"));
            // Blanks around a number are ignored.
            Assert.Equal(CompareResult.Equal, Decimals.CompareDecimalsInStrings("7", " 7 "));
            Assert.Equal(CompareResult.Greater, Decimals.CompareDecimalsInStrings("-1", "-3"));
            // NotComparable comes back when one side doesn't parse as a number.
            Assert.Equal(CompareResult.NotComparable, Decimals.CompareDecimalsInStrings("1", "one"));
        }


        [Fact]
        public void FormatAsCurrencyShowsTheGivenDigits()
        {
            using (new TestCulture())
            {
                decimal? value = 1234.567m;
                // With zero digits, 1234.567 rounds to 1,235, and true adds the currency symbol.
                Assert.Equal("$1,235", value.FormatAsCurrency(true, 0));
                // false leaves out the symbol, and three digits keep the full fraction.
                Assert.Equal("1,234.567", value.FormatAsCurrency(false, 3));
            }
        }


        [Fact]
        public void ParsesPercentsAndBlanks()
        {
            using (new TestCulture())
            {
                var value = 0m;
                // A percent sign divides by 100, so "12.5 %" gives 0.125, and the blank before the
                // sign is accepted.
                Assert.True(Decimals.TryParse("12.5 %", ref value));
                Assert.Equal(0.125m, value);
                Assert.False(Decimals.TryParse("12,5,x", ref value));
                // Surrounding blanks and the thousands separator are accepted.
                Assert.Equal(1234.5m, Decimals.Parse(" 1,234.5 "));
                Assert.Equal(0.5m, Decimals.Parse("50%"));
                // Input made only of blanks gives null rather than zero or an exception.
                Assert.Null(Decimals.ParseNullable("  "));
                Assert.Equal(3m, Decimals.ParseNullable("3"));
            }

            using (new TestCulture("de-DE"))
            {
                // Under de-DE the comma is the decimal separator, yet ParseUSFormat still reads it
                // as grouping, so the result is 1000.5.
                Assert.Equal(1000.5m, Decimals.ParseUSFormat("1,000.50"));
            }
        }


        [Fact]
        public void FormatsNumbersAndChecksRanges()
        {
            using (new TestCulture())
            {
                decimal? value = 1234.5m;
                // With no digit count, only the digits the value needs are shown.
                Assert.Equal("1,234.5", value.FormatAsNumber());
                Assert.Equal("1,234.50", value.FormatAsNumber(2));
                Assert.Equal("1,235", value.FormatAsNumber(0));
                // The format string wins over the digit count: "0.0000" gives four decimals even
                // though 1 was passed.
                Assert.Equal("1234.5000", value.FormatAsNumber(1, "0.0000"));
                // A null value formats as an empty string.
                Assert.Equal("", ((decimal?)null).FormatAsNumber());
            }

            // Both range ends are inclusive.
            Assert.True(((decimal?)5m).IsInRange(1m, 5m));
            // A null value is never in range.
            Assert.False(((decimal?)null).IsInRange(1m, 5m));
            Assert.False(0.9m.IsInRange(1m, 5m));
            // "1.50" and "1.5" are equal as numbers.
            Assert.True(Decimals.DecimalsInStringsAreEqual("1.50", "1.5"));
            // Strings that aren't numbers fall back to a text comparison.
            Assert.True(Decimals.DecimalsInStringsAreEqual("n/a", "n/a"));
            Assert.False(Decimals.DecimalsInStringsAreEqual("n/a", "n/b"));
        }
    }
}
