#region Using directives

using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class TextParserTests
    {
        [Fact]
        public void ReadsIdentifiersAndRestoresASavedLocation()
        {
            var parser = new TextParser("first_name\n  System.IO.Path rest");

            Assert.Equal("first_name", parser.Identifier());
            var saved = parser.Location;
            Assert.Equal("System.IO.Path", parser.QualifiedIdentifier());
            Assert.Equal(2, parser.LineNumber);
            Assert.Equal(16, parser.ColumnNumber);

            parser.Location = saved;

            Assert.Equal(1, parser.LineNumber);
            Assert.Equal(10, parser.Pos);
            Assert.Equal("System", parser.Identifier());
        }
    }
}
