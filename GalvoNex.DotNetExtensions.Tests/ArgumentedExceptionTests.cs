#region Using directives

using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class ArgumentedExceptionTests
    {
        [Fact]
        public void PlaceholderIsFilledAndToTextShowsTypePropertiesAndData()
        {
            var ex = new ArgumentedException("File {path} is missing", new Argument("path", "a.srt"));

            Assert.Equal("File \"a.srt\" is missing", ex.Message);
            Assert.Equal("a.srt", ex.Data["path"]);
            var text = ex.ToText();
            Assert.Contains("Type: ArgumentedException", text);
            Assert.Contains("Message = \"File \\\"a.srt\\\" is missing\"", text);
            Assert.Contains("  path = \"a.srt\" [String]", text);
        }
    }
}
