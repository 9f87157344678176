/*
 * Tests the Objects helpers: null-safe text, visibility checks, IsNamedObject, Dispose, and
 * code-like display of values.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class ObjectsTests
    {
        [Fact]
        public void NullSafeTextAndVisibility()
        {
            // null gives an empty string.
            Assert.Equal("", Objects.ToNonNullString(null));
            Assert.Equal("5", 5.ToNonNullString());
            // DBNull, a blank string and an empty collection all count as invisible.
            Assert.True(Objects.IsInvisible(DBNull.Value));
            Assert.True(Objects.IsInvisible(" "));
            Assert.True(Objects.IsInvisible(new List<int>()));
            // Zero is a real value, so it is visible.
            Assert.False(Objects.IsInvisible(0));
            Assert.True(Objects.IsVisible(new[] { 1 }));
            Assert.False(new object().IsNamedObject());
            // Neither a plain object nor null counts as a named object.
            Assert.False(Objects.IsNamedObject(null));
        }


        [Fact]
        public void DisposeDisposesOnlyDisposables()
        {
            var stream = new MemoryStream();

            // The stream is disposable and gets disposed, so it can no longer be read.
            Objects.Dispose(stream);
            // A non-disposable object and null are both accepted without an exception.
            Objects.Dispose(new object());
            Objects.Dispose(null);

            Assert.False(stream.CanRead);
        }


        [Fact]
        public void ToSymbolStringShowsValuesAsInCode()
        {
            var guid = Guid.NewGuid();

            Assert.Equal("null", Objects.ToSymbolString(null));
            // Strings are quoted, with inner quotes escaped as in C#.
            Assert.Equal("\"a\\\"b\"", Objects.ToSymbolString("a\"b"));
            Assert.Equal("false", Objects.ToSymbolString(false));
            // A Guid is shown inside braces, and booleans appear in lowercase.
            Assert.Equal("{" + guid + "}", Objects.ToSymbolString(guid));
            Assert.Equal("12", Objects.ToSymbolString(12));
        }
    }
}
