/*
 * Tests the IEnumerables helpers. These render sequences as text, run an action on each element,
 * and compare sequences with matching hash codes. The checks also cover empty, null and mixed-type
 * sequences.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class IEnumerablesTests
    {
        [Fact]
        public void ShowsTheElements()
        {
            var numbers = new[] { 1, 2, 3 };
            var nl = Environment.NewLine;

            // The arguments are prefix, separator, suffix and a per-element format.
            Assert.Equal("[<1>, <2>, <3>]", numbers.ToString("[", ", ", "]", "<{0}>"));
            Assert.Equal("1; 2; 3", numbers.ToString("; "));
            // An empty sequence still gets its prefix and suffix.
            Assert.Equal("[]", new int[0].ToString("[", ", ", "]"));
            // The cast picks the non-generic overload, and a null sequence gives an empty string
            // rather than brackets.
            Assert.Equal("", IEnumerables.ToString((IEnumerable)null, ", "));
            // Each element gets its own line from the format, and the last line also ends with a
            // newline.
            Assert.Equal("- 1" + nl + "- 2" + nl + "- 3" + nl, numbers.ToText("- {0}"));
            // A count line comes first, then each element in code-like form: strings quoted and
            // null as "null".
            Assert.Equal("Count = 2" + nl + "\"a\"" + nl + "null" + nl, new object[] { "a", null }.ToSymbolText());
            // The elements appear inside braces, with booleans in lowercase and strings quoted.
            Assert.Equal("{1, true, \"a\", null}", new object[] { 1, true, "a", null }.ToSymbolString());
        }


        [Fact]
        public void ForEachVisitsEachElementInOrder()
        {
            // The cast selects the ForEach extension for non-generic IEnumerable, which hands each
            // element to the action as an object.
            var visited = new List<object>();
            ((IEnumerable)new[] { "a", "b" }).ForEach(visited.Add);

            Assert.Equal(new object[] { "a", "b" }, visited);
        }


        [Fact]
        public void EqualsComparesOrderAndLengthWhileTheHashIgnoresOrder()
        {
            // Only the items and their order matter here, not the collection type.
            Assert.True(IEnumerables.Equals(new[] { 1, 2 }, new List<int> { 1, 2 }));
            Assert.False(IEnumerables.Equals(new[] { 1, 2 }, new[] { 2, 1 }));
            Assert.False(IEnumerables.Equals(new[] { 1, 2 }, new[] { 1, 2, 3 }));
            // Comparing a sequence with a value that isn't a sequence gives false.
            Assert.False(IEnumerables.Equals(new[] { 1, 2 }, 12));
            // The hash ignores order, so sequences that Equals calls different can still share a
            // hash.
            Assert.Equal(IEnumerables.GetHashCode(new[] { 1, 2 }), IEnumerables.GetHashCode(new[] { 2, 1 }));
            Assert.NotEqual(IEnumerables.GetHashCode(new[] { 1, 2 }), IEnumerables.GetHashCode(new[] { 1, 3 }));
            // A null element adds nothing to the hash.
            Assert.Equal(IEnumerables.GetHashCode(new[] { 1 }), IEnumerables.GetHashCode(new object[] { 1, null }));
        }
    }
}
