/*
 * Tests the Strings extension methods: character checks, quoting, cutting, joining and splitting,
 * indentation and wrapping, placeholders and case changes. The expected values show each method's
 * edge cases, such as null, blank and out-of-range input.
 */
#region Using directives

using System;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class StringsTests
    {
        [Fact]
        public void Checks()
        {
            Assert.True("123".IsNumeric());
            // An empty string isn't numeric.
            Assert.False("".IsNumeric());
            // Spaces count as alphanumeric, but a hyphen doesn't.
            Assert.True("ab 12".IsAlphaNumeric());
            Assert.False("a-b".IsAlphaNumeric());
            Assert.True("ab c".IsAlpha());
            // null is neither alphabetic nor an error.
            Assert.False(Strings.IsAlpha(null));
            Assert.True("a1".IsIdentifier());
            // An identifier may contain digits but can't start with one.
            Assert.False("1a".IsIdentifier());
            Assert.True("System.IO".IsQualifiedIdentifier());
            // An empty segment between two dots is rejected.
            Assert.False("System..IO".IsQualifiedIdentifier());
            Assert.True(" \t".IsInvisible());
            Assert.True("x".IsVisible());
            Assert.True("Hello {name}".ContainsPlaceholders());
            // Only named placeholders count: "{0}" and "{}" don't.
            Assert.False("Hello {0} {}".ContainsPlaceholders());
            // The match ignores case but needs whole words, so "cat" inside "concatenate" doesn't
            // count.
            Assert.True("The cat sat".ContainsWord("CAT"));
            Assert.False("concatenate".ContainsWord("cat"));
            Assert.Null(" ".ToNullIfInvisible());
            Assert.Equal("a", "a".ToNullIfInvisible());
        }


        [Fact]
        public void Quoting()
        {
            // Quote escapes quotes, backslashes and newlines as in C# and then adds surrounding
            // quotes.
            Assert.Equal("\"a\\\"b\\\\\\n\"", "a\"b\\\n".Quote());
            // null gives an empty string without quotes, while Apostrophize of null below gives
            // two apostrophes.
            Assert.Equal("", Strings.Quote(null));
            // QuoteDos doubles the inner quotes instead of escaping them.
            Assert.Equal("\"say \"\"hi\"\"\"", "say \"hi\"".QuoteDos());
            // Inner apostrophes are escaped with a backslash.
            Assert.Equal("'it\\'s'", "it's".Apostrophize());
            Assert.Equal("''", Strings.Apostrophize(null));
        }


        [Fact]
        public void Cutting()
        {
            Assert.Equal("ab", "abc".Left(2));
            // null is treated as empty rather than throwing.
            Assert.Equal("", Strings.Left(null, 1));
            Assert.Equal("cde", "abcdef".Mid(2, 3));
            // The range starts one before the string, so only index 0, "a", falls inside it.
            Assert.Equal("a", "abc".Mid(-1, 2));
            Assert.Equal("bc", "abc".Right(2));
            Assert.Equal("bc", "abc".Rest(1));
            // A start past the end gives an empty string.
            Assert.Equal("", "abc".Rest(5));
            // Clip keeps two characters from each end around an ellipsis, five characters in all,
            // and leaves shorter strings as they are.
            Assert.Equal("ab…ij", "abcdefghij".Clip(5));
            Assert.Equal("abc", "abc".Clip(5));
            // The string is clipped to 3 characters and then quoted.
            Assert.Equal("\"a…f\"", "abcdef".ToSymbolString(3));
            Assert.Equal("bc", "abc".RemoveStart("a"));
            Assert.Equal("ab", "abc".RemoveEnd("c"));
            // Reading past the end gives '\0' instead of throwing.
            Assert.Equal('\0', "abc".Char(3));
            Assert.Equal(1, "abc".Pos("b"));
            // A missing substring gives the string's length, 3, not -1.
            Assert.Equal(3, "abc".Pos("x"));
            Assert.Equal(new[] { 1, 3 }, "a,b,c".IndexesOfAll(','));
        }


        [Fact]
        public void JoinAndSplit()
        {
            // null and blank items are skipped, and 3 is joined as text.
            Assert.Equal("a, 3", Strings.Join(", ", "a", null, " ", 3));
            Assert.Equal(new[] { "a", "b" }, "a--b".Split("--"));
            // The empty piece between the two "--" is dropped.
            Assert.Equal(new[] { "a", "b" }, "a----b".Split("--", StringSplitOptions.RemoveEmptyEntries));
            // null gives an empty array.
            Assert.Empty(Strings.Split(null, ","));
            // The delimiter is put in front only when the string is visible.
            Assert.Equal(", x", "x".InsertDelimiterIfVisible(", "));
            Assert.Equal(" ", " ".InsertDelimiterIfVisible(", "));
        }


        [Fact]
        public void IndentationWrappingAndLines()
        {
            // The line made only of blanks is dropped: "  a" becomes " a" and "    b" becomes a
            // tab and a space.
            Assert.Equal(" a\n\t b", "  a\n   \n    b".ChangeIndentation(4, 1));
            // Lines break at the last space that fits in width 8.
            Assert.Equal("aaa bbb\nccc", "aaa bbb ccc".WrapText(8));
            // Continuation lines get the same leading indentation as the first line.
            Assert.Equal("  aaa bbb\n  ccc", "  aaa bbb ccc".WrapText(10));
            // A word longer than the width is cut at the width.
            Assert.Equal("abcd\nefgh\nij", "abcdefghij".WrapText(4));
            // Line breaks become ". ", or just a space after punctuation such as ':', and the
            // empty line adds nothing.
            Assert.Equal("a. b: c. d.", "a\nb:\nc\n\nd.".ToSingleLine());
            // Tabs move to stops two columns apart: after "a", one space reaches column 2, while
            // at line start two spaces are added.
            Assert.Equal("a b\n  c", "a\tb\n\tc".ReplaceTabsBySpaces());
            // A width of -1 leaves tabs unchanged.
            Assert.Equal("a\tb", "a\tb".ReplaceTabsBySpaces(-1));
            Assert.Equal(2, "a\nb".CountLines());
            // An empty string has zero lines.
            Assert.Equal(0, "".CountLines());
        }


        [Fact]
        public void PlaceholdersAndTitles()
        {
            // String values are inserted quoted and numbers plain.
            Assert.Equal("1 and \"x\"", "{a} and {b}".ReplacePlaceholders(new Argument("a", 1), new Argument("b", "x")));
            // A missing format argument gives error text instead of an exception.
            Assert.Contains("*** Formatting failed", "{0} {1}".FormatSafe(1));
            Assert.Equal("Abc", "abc".FirstCharToUpper());
            // A single character works as well.
            Assert.Equal("A", "a".FirstCharToUpper());
            Assert.Null(Strings.FirstCharToUpper(null));
            Assert.Equal("aBC", "ABC".FirstCharToLower());
            // Words are split at underscores and where a lowercase letter meets an uppercase one,
            // and each word is capitalized.
            Assert.Equal("Html Parser2 Go", "html_parser2Go".ToTitle());
            using (new TestCulture())
            {
                // The culture's group separator is added to 1234.
                Assert.Equal("Total 1,234 of 12x", "Total 1234 of 12x".FormatNumbers());
            }
        }
    }
}
