/*
 * Tests the Enums helpers: Parse with optional case-insensitivity and null handling, TryParse, and
 * IsOneOf. It also tests the data carried by InvalidEnumValueException when parsing fails.
 */
#region Using directives

using System;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class EnumsTests
    {
        /// <summary>
        /// The first member, Undefined, is what Parse is expected to return for null.
        /// </summary>
        private enum Mode
        {
            Undefined,
            On
        }


        [Fact]
        public void ParseTakesNullAsUndefinedAndThrowsOnAWrongValue()
        {
            Assert.Equal(DayOfWeek.Monday, Enums.Parse<DayOfWeek>("Monday"));
            // The true argument makes the match case-insensitive.
            Assert.Equal(DayOfWeek.Monday, Enums.Parse<DayOfWeek>("monday", true));
            Assert.Equal(Mode.Undefined, Enums.Parse<Mode>(null));

            // Without ignoring case, "monday" doesn't match any member.
            var ex = Assert.Throws<InvalidEnumValueException>(() => Enums.Parse<DayOfWeek>("monday"));
            // The failed value and the enum type are stored in Data, and the failure is wrapped
            // with an ArgumentException as inner exception.
            Assert.Equal("Value \"monday\" for type 'DayOfWeek'", ex.Message);
            Assert.Equal("monday", ex.Data["value"]);
            Assert.Equal(typeof(DayOfWeek), ex.Data["enumType"]);
            Assert.IsType<ArgumentException>(ex.InnerException);
        }


        [Fact]
        public void TryParseAndIsOneOf()
        {
            var day = DayOfWeek.Sunday;
            // TryParse writes the result only on success.
            Assert.True(Enums.TryParse("Friday", ref day));
            Assert.Equal(DayOfWeek.Friday, day);
            Assert.False(Enums.TryParse("Someday", ref day));
            // After the failed parse, the earlier Friday is still in place.
            Assert.Equal(DayOfWeek.Friday, day);

            Assert.True(DayOfWeek.Friday.IsOneOf(DayOfWeek.Monday, DayOfWeek.Friday));
            // Friday isn't in the candidate list, so the check is false.
            Assert.False(DayOfWeek.Friday.IsOneOf(DayOfWeek.Monday));
        }
    }
}
