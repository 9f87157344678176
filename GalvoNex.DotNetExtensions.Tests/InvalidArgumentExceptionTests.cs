/*
 * Tests the message and Data of InvalidArgumentException, including the parameterless constructor.
 */
#region Using directives

using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class InvalidArgumentExceptionTests
    {
        [Fact]
        public void MessageAndDataNameTheArgument()
        {
            var ex = new InvalidArgumentException("count", 5, "must be even", new Argument("limit", 4));

            // The argument name is quoted, and the extra text follows a colon.
            Assert.Equal("Invalid argument 'count' with value 5: must be even", ex.Message);
            // Name, value and text are stored under fixed keys next to any extra Argument.
            Assert.Equal(new object[] { 4, "count", 5, "must be even" },
                new[] { ex.Data["limit"], ex.Data["argumentName"], ex.Data["value"], ex.Data["addText"] });
            Assert.Equal("Invalid argument", new InvalidArgumentException().Message);
        }
    }
}
