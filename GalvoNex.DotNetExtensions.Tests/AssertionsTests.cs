/*
 * Tests that Assertions.Assert and Assertions.CheckObject throw ArgumentedException only on a
 * failed check, and checks their message wording and Data.
 */
#region Using directives

using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class AssertionsTests
    {
        [Fact]
        public void AssertThrowsOnlyWhenTheConditionFails()
        {
            Assertions.Assert(true, "x > 0");

            // Arguments passed with a failing assertion end up in the exception's Data under their
            // names.
            var ex = Assert.Throws<ArgumentedException>(() => Assertions.Assert(false, "x > 0", new Argument("x", -1)));
            Assert.Equal("Assertion failed: x > 0", ex.Message);
            Assert.Equal(-1, ex.Data["x"]);
        }


        [Fact]
        public void CheckObjectRefusesNull()
        {
            Assertions.CheckObject("name", "Ann");

            var ex = Assert.Throws<ArgumentedException>(() => Assertions.CheckObject("name", null, "Give a name"));
            // The argument name is quoted in the message and the extra hint is appended after a
            // period.
            Assert.Equal("'null' not allowed for 'name'. Give a name", ex.Message);
            // The null value is stored as "<null>" under the argument's name.
            Assert.Equal("<null>", ex.Data["name"]);
        }
    }
}
