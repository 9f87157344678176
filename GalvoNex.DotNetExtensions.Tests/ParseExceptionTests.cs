/*
 * Tests where a ParseException points to. It covers a TextParser failure, which keeps the parsed
 * text, and an exception built from a file, line and column, which doesn't.
 */
#region Using directives

using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class ParseExceptionTests
    {
        [Fact]
        public void TextParserErrorTellsItsPlace()
        {
            var parser = new TextParser("a = 1\nb = x") { Source = "values.txt" };
            parser.Identifier();
            parser.Symbol("=");
            parser.Int();
            parser.Identifier();
            parser.Symbol("=");

            // Int fails at "x", which is at offset 10 of the whole text.
            var ex = Assert.Throws<ParseException>(() => parser.Int());

            Assert.Equal(2, ex.Data["lineNumber"]);
            // Columns are counted from zero: on "b = x", 'b' is column 0, so 'x' is column 4,
            // while lines start at 1.
            Assert.Equal(4, ex.Data["columnNumber"]);
            Assert.Equal("values.txt", ex.Data["Source"]);
            // The text is kept up to the error, with "^" marking the error position.
            Assert.Equal("a = 1\nb = ^", ex.ParsedTextUpToErrorPos);
            Assert.Equal("Valid 'int' expected (Source: values.txt)", ex.PureErrorMessage);
            // Message adds the offset, line and column in front of the pure message.
            Assert.Contains("at position 10 (line 2 column 4): Valid 'int' expected (Source: values.txt)", ex.Message);
        }


        [Fact]
        public void FileErrorHasNoParsedText()
        {
            // A file, line and column are given directly, so there is no parsed text.
            var ex = new ParseException("values.txt", 3, 7, "Unknown name");

            Assert.Null(ex.ParsedTextUpToErrorPos);
            // This message names the file and place in its own wording, with a "Parse: " prefix.
            Assert.Equal("Parse: Parsing error in file 'values.txt' at line 3 column 7: Unknown name", ex.PureErrorMessage);
        }
    }
}
