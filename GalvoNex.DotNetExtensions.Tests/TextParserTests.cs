/*
 * Tests TextParser. It covers reading identifiers, strings, chars and numbers, skipping whitespace
 * and remarks, and reading words and passages. It also covers saving and restoring Location, and
 * error reporting. A parser moves forward through its text with each read, so the checks within a
 * test depend on the reads before them. Line numbers count from 1 and column numbers from 0.
 */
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

            // Identifier stops at the newline, leaving Pos at 10.
            Assert.Equal("first_name", parser.Identifier());
            // Location captures the position with its line and column, so reading can go back to
            // this point.
            var saved = parser.Location;
            Assert.Equal("System.IO.Path", parser.QualifiedIdentifier());
            Assert.Equal(2, parser.LineNumber);
            Assert.Equal(16, parser.ColumnNumber);

            // Restoring the saved Location also resets the line count.
            parser.Location = saved;

            Assert.Equal(1, parser.LineNumber);
            Assert.Equal(10, parser.Pos);
            // Unlike QualifiedIdentifier, Identifier stops at the first dot.
            Assert.Equal("System", parser.Identifier());
        }


        [Fact]
        public void ErrorKeepsTheParsedTextAndItsSource()
        {
            var parser = new TextParser("abc def") { Source = "movie.srt" };
            parser.Identifier();

            var ex = Assert.Throws<ParseException>(() => parser.Symbol("="));
            // Data holds the whole input, while the parsed text stops after the skipped blank.
            Assert.Equal("abc def", ex.Data["text"]);
            Assert.Equal("abc ^", ex.ParsedTextUpToErrorPos);

            var inner = new FormatException("bad number");
            // Exception wraps a given exception in a ParseException carrying the parser's Source.
            ex = Assert.Throws<ParseException>(() => parser.Exception(inner));
            Assert.Equal("movie.srt", ex.Data["Source"]);
            // Source is added to the new exception, not to the inner one's Data.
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

            // 1F in hex is 31, and reading stops before the ')'.
            Assert.Equal(31m, parser.Hex());
            Assert.Equal(')', parser.ReadChar());
            // 101 in binary is 5.
            Assert.Equal(5m, parser.Binary());
            Assert.Equal(')', parser.ReadChar());
        }


        [Fact]
        public void SkipsLineAndBlockRemarksCountingLines()
        {
            // The extra arguments set the line remark marker and the block remark start and end.
            var parser = new TextParser("// first\n/* block\n remark */ value", "//", "/*", "*/");

            Assert.True(parser.SkipWhiteSpace());
            Assert.Equal(3, parser.LineNumber);
            Assert.Equal(11, parser.ColumnNumber);
            Assert.Equal("value", parser.Identifier());
            // At the end nothing is left to skip, so it returns false.
            Assert.False(parser.SkipWhiteSpace());
        }


        [Fact]
        public void ReadsEachStringLiteralForm()
        {
            // The leading blank is skipped, and C escapes such as \" and \n are decoded.
            Assert.Equal("a\"b\n\t", new TextParser(@" ""a\""b\n\t"" ").String());
            // The bare word null reads as a null string.
            Assert.Null(new TextParser("null").String());
            // In this form a doubled quote stands for one quote, and backslashes aren't escapes.
            Assert.Equal("say \"hi\"", new TextParser(@"""say """"hi"""""" ").UnescapedString());
            Assert.Equal("a \"b\"", new TextParser(@"""a """"b"""""" rest").DosString());
            // Without quotes, DosString reads one word up to the blank.
            Assert.Equal("word", new TextParser("word rest").DosString());
            var csv = new TextParser("\"x;y\" ; plain text ;");
            // Quotes keep the ';' inside the value.
            Assert.Equal("x;y", csv.CsvString());
            csv.Symbol(";");
            // An unquoted field is read up to the ';' and trimmed.
            Assert.Equal("plain text", csv.CsvString());
            // With '|' as separator, the comma stays part of the value.
            Assert.Equal("a,b", new TextParser("a,b|c").CsvString('|'));
            // A doubled apostrophe stands for one apostrophe.
            Assert.Equal("it's", new TextParser("'it''s'").SqlString());
            Assert.Equal("a b", new TextParser("'a b'").HtmlAttributeValue());
            Assert.Equal("x'y", new TextParser("\"x'y\"").HtmlAttributeValue());
            // An unquoted value ends before the '>'.
            Assert.Equal("val", new TextParser("val>").HtmlAttributeValue());
            // true decodes HTML entities, so &lt;b&gt; becomes "<b>".
            Assert.Equal("<b>", new TextParser("\"&lt;b&gt;\"").HtmlAttributeValue(true));
            Assert.Equal('x', new TextParser("'x'").CChar());
            Assert.Equal('\n', new TextParser(@"'\n'").CChar());
            // \x41 is hex 41, which is 'A'.
            Assert.Equal('A', new TextParser(@"'\x41'").CChar());
            // A string with no closing quote throws.
            Assert.Throws<ParseException>(() => new TextParser("\"open").String());
        }


        [Fact]
        public void ReadsEachNumberForm()
        {
            using (new TestCulture())
            {
                // Each read below consumes the next blank-separated token.
                var parser = new TextParser("-42 9000000000 1'234.5 -2.5e3 1010 ff");

                Assert.Equal(-42, parser.Int());
                // 9000000000 is too big for int, so Long is needed.
                Assert.Equal(9000000000L, parser.Long());
                // An apostrophe is accepted as thousands separator, so 1'234.5 reads as 1234.5.
                Assert.Equal(1234.5m, parser.Decimal());
                // The exponent is applied: -2.5e3 is -2500.
                Assert.Equal(-2500d, parser.Double());
                Assert.Equal(10m, parser.Binary());
                // "1010" reads as binary 10 and lowercase "ff" as hex 255.
                Assert.Equal(255m, parser.Hex());
                Assert.True(parser.IsAtEnd);
                Assert.Throws<ParseException>(() => new TextParser("x").Long());
                // 2 isn't a binary digit.
                Assert.Throws<ParseException>(() => new TextParser("2").Binary());
            }

            using (new TestCulture("de-DE"))
            {
                // Under de-DE, '.' is still read as the decimal point.
                var parser = new TextParser("1.5 -2.5");
                Assert.Equal(1.5m, parser.Decimal());
                Assert.Equal(-2.5d, parser.Double());
            }
        }


        [Fact]
        public void WordsAndPassages()
        {
            var parser = new TextParser("select  from table; key: value; next");

            // The predicate marks what may separate the words, so a double space is accepted.
            Assert.True(parser.CheckForWords(StringComparison.Ordinal, char.IsWhiteSpace, "select", "from"));
            Assert.False(parser.CheckForWords(StringComparison.Ordinal, char.IsWhiteSpace, "select", "table"));
            // CheckForWords only looks ahead and leaves Pos at 0.
            Assert.Equal(0, parser.Pos);
            parser.Word("select");
            // "fro" fails because the word continues with 'm', and the case-insensitive form
            // matches "from".
            Assert.False(parser.OptionalWord("fro"));
            Assert.True(parser.OptionalWord("FROM", StringComparison.OrdinalIgnoreCase));
            // The passage is trimmed and the ';' after it is skipped.
            Assert.Equal("table", parser.ReadPassageWithoutBlanksAndSkipStop(";"));
            // The leading blank is kept, the passage stops at ": " and skips it, leaving "value;
            // next".
            Assert.Equal(" key", parser.ReadPassage(";", ": "));
            // This form leaves the stop unread, so ';' comes next.
            Assert.Equal("value", parser.ReadPassageUntilStopStrings(";"));
            Assert.True(parser.CheckForChar(';'));
            // "select" is only the start of "selected", so Word throws.
            Assert.Throws<ParseException>(() => new TextParser("selected").Word("select"));
        }


        [Fact]
        public void TypeNameReadsGenericArguments()
        {
            // Nested generic arguments and the nullable '?' are kept, the leading blank is skipped
            // and " x" is left unread.
            Assert.Equal("Dictionary<string, List<int?>>",
                new TextParser(" Dictionary<string, List<int?>> x").TypeName());
        }


        [Fact]
        public void EndIgnoringWhitespaceAndToStringMarker()
        {
            var parser = new TextParser("ab\ncd  // end", "//");
            parser.Pos = 4;

            // The position is shown with "-->" before the character at Pos, so 'd' is column 1.
            Assert.Equal("TextParser Ln 2 Col 1: c-->d  // end", parser.ToString());
            // 'd' is still unread, so the parser isn't at the end.
            Assert.False(parser.IsAtEndIgnoringWhitespace);
            parser.ReadChar();
            // Only blanks and a line remark are left, so the text counts as ended.
            Assert.True(parser.IsAtEndIgnoringWhitespace);
            // The check doesn't move Pos past the blanks.
            Assert.Equal(5, parser.Pos);
            parser.Source = "values.txt";
            // A set Source replaces "TextParser" at the start of the text.
            Assert.StartsWith("values.txt Ln 2 Col 2: ", parser.ToString());
        }
    }
}
