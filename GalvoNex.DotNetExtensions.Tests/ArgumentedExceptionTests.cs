/*
 * Tests how ArgumentedException fills named placeholders from Argument values and stores each
 * argument in Data. They also test how the ToText and ToUserText extensions render an exception
 * chain. Each test builds or throws an exception, then checks its message, Data entries or
 * rendered text. Most text checks look for substrings, so the rest of ToText's layout can change
 * as long as these fragments stay.
 */
#region Using directives

using System;
using System.Reflection;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class ArgumentedExceptionTests
    {
        [Fact]
        public void PlaceholderIsFilledAndToTextShowsTypePropertiesAndData()
        {
            // The {path} placeholder is matched to the Argument named "path".
            var ex = new ArgumentedException("File {path} is missing", new Argument("path", "a.srt"));

            // In the message the value is inserted quoted, but Data keeps the raw string.
            Assert.Equal("File \"a.srt\" is missing", ex.Message);
            Assert.Equal("a.srt", ex.Data["path"]);
            var text = ex.ToText();
            Assert.Contains("Type: ArgumentedException", text);
            // ToText shows the Message property quoted again, so the quotes inside it appear
            // escaped.
            Assert.Contains("Message = \"File \\\"a.srt\\\" is missing\"", text);
            // Data entries are listed indented by two spaces, with the value's type name in
            // brackets.
            Assert.Contains("  path = \"a.srt\" [String]", text);
        }


        [Fact]
        public void AddDataIndexesARepeatedKeyAndNullArgumentsAreMarked()
        {
            var ex = new ArgumentedException("Failed", new Argument("line", 1), new Argument("name", null));

            // Adding "line" again doesn't overwrite the first value: later values get a counter
            // appended to the key.
            ex.AddData("line", 2);
            ex.AddData(new Argument("line", 3));

            // The first value keeps the plain key, so 1, 2, 3 land under "line", "line1" and
            // "line2".
            Assert.Equal(new object[] { 1, 2, 3 }, new[] { ex.Data["line"], ex.Data["line1"], ex.Data["line2"] });
            // A null argument value is stored as the text "<null>".
            Assert.Equal("<null>", ex.Data["name"]);
        }


        [Fact]
        public void ToTextShowsInnerAndAggregatedExceptionsAndTheStackWithOffsets()
        {
            Exception thrown;
            try
            {
                // The exception is thrown rather than only created, so it carries a stack trace
                // for ToText to render.
                throw new AggregateException("All failed", new FormatException("first"), new TimeoutException("second"));
            }
            catch (Exception ex)
            {
                thrown = ex;
            }

            var text = thrown.ToText();

            Assert.Contains("Type: AggregateException", text);
            // "first" comes from the FormatException, which AggregateException exposes as its
            // InnerException.
            Assert.Contains("Message = \"first\"", text);
            Assert.Contains("Type: TimeoutException", text);
            Assert.Contains("---> AggregateException", text);
            // Stack frames of this method are expected to end with " +" and an uppercase hex
            // offset.
            Assert.Matches(@"ToTextShowsInnerAndAggregatedExceptionsAndTheStackWithOffsets.* \+[0-9A-F]+", text);
            // With false, no "=====" separator lines appear in the text.
            Assert.DoesNotContain("=====", thrown.ToText(false));
            // The exception holds a null type and a null loader exception, and it must still
            // render without throwing.
            Assert.Contains("Type: ReflectionTypeLoadException",
                new ReflectionTypeLoadException(new Type[1], new Exception[1]).ToText());
        }


        [Fact]
        public void ToUserTextNamesEachExceptionWithoutItsSuffix()
        {
            var ex = new InvalidOperationException("Saving failed",
                new ArgumentedException("Disk full", new Argument("drive", "C:")));

            // The outer type name loses its "Exception" suffix, and the inner message follows on
            // its own line with no type prefix.
            Assert.Equal("InvalidOperation: Saving failed" + Environment.NewLine + "Disk full", ex.ToUserText());
        }
    }
}
