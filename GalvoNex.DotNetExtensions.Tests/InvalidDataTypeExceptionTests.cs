/*
 * Tests both InvalidDataTypeException constructors: one that compares two types and one that takes
 * the offending value.
 */
#region Using directives

using System;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class InvalidDataTypeExceptionTests
    {
        [Fact]
        public void MessageAndDataNameTheTypes()
        {
            var ex = new InvalidDataTypeException("count", typeof(string), typeof(int));
            // Short type names are used, the received type first and the expected one second.
            Assert.Equal("The data type 'String' of argument 'count' is invalid. Expected was 'Int32'.", ex.Message);
            Assert.Equal(typeof(string), ex.Data["gotType"]);
            Assert.Equal(typeof(int), ex.Data["expectedType"]);

            // This overload takes the received type from the value itself, so "x" is reported as
            // String.
            ex = new InvalidDataTypeException("count", "x", typeof(int), new FormatException());
            Assert.Equal("The value \"x\" of 'count' is not of the expected data type 'Int32'. It is 'String'.", ex.Message);
            Assert.Equal("x", ex.Data["value"]);
            // The passed exception is kept as the inner exception.
            Assert.IsType<FormatException>(ex.InnerException);
        }
    }
}
