/*
 * Tests the message and Data of both InvalidEnumValueException constructors.
 */
#region Using directives

using System;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class InvalidEnumValueExceptionTests
    {
        [Fact]
        public void MessageAndDataNameTheValues()
        {
            // With only a value, the argument name comes from the enum type with a lowercase first
            // letter: DayOfWeek becomes dayOfWeek.
            var ex = new InvalidEnumValueException(DayOfWeek.Sunday);
            Assert.Equal("The value 'Sunday' of 'dayOfWeek' is invalid or not a member of the enumeration 'DayOfWeek'",
                ex.Message);
            Assert.Equal("dayOfWeek", ex.Data["argumentName"]);

            // Given an expected value, both values are shown qualified by the enum type name.
            ex = new InvalidEnumValueException("day", DayOfWeek.Sunday, DayOfWeek.Friday);
            Assert.Equal("The enumeration value 'DayOfWeek.Sunday' of 'day' is invalid. Expected was 'DayOfWeek.Friday'",
                ex.Message);
            Assert.Equal(DayOfWeek.Sunday, ex.Data["enumValue"]);
            Assert.Equal(DayOfWeek.Friday, ex.Data["expectedValue"]);
        }
    }
}
