#region Using directives

using System;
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


        [Fact]
        public void ErrorKeepsTheParsedTextAndItsSource()
        {
            var parser = new TextParser("abc def") { Source = "movie.srt" };
            parser.Identifier();

            var ex = Assert.Throws<ParseException>(() => parser.Symbol("="));
            Assert.Equal("abc def", ex.Data["text"]);
            Assert.Equal("abc ^", ex.ParsedTextUpToErrorPos);

            var inner = new FormatException("bad number");
            ex = Assert.Throws<ParseException>(() => parser.Exception(inner));
            Assert.Equal("movie.srt", ex.Data["Source"]);
            Assert.False(inner.Data.Contains("Source"));
        }


        [Fact]
        public void CCharReadsUnicodeEscapeAsHex()
        {
            Assert.Equal('A', new TextParser("'\\u0041'").CChar());
        }


        [Fact]
        public void BinaryAndHexLeaveTheEndingCharUnread()
        {
            var parser = new TextParser("1F) 101)");

            Assert.Equal(31m, parser.Hex());
            Assert.Equal(')', parser.ReadChar());
            Assert.Equal(5m, parser.Binary());
            Assert.Equal(')', parser.ReadChar());
        }
    }
}
