/*
 * Tests converting an IntPtr to a hex string and parsing it back, including the zero and blank
 * cases.
 */
#region Using directives

using System;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class IntPtrsTests
    {
        [Fact]
        public void HandlesAsHexAndBack()
        {
            var handle = (IntPtr)0x1A2B;

            // Digits are uppercase with no leading zeros, and true pads the result to eight
            // digits.
            Assert.Equal("1A2B", handle.ToHexString());
            Assert.Equal("00001A2B", handle.ToHexString(true));
            // IntPtr.Zero gives an empty string, not "0".
            Assert.Equal("", IntPtr.Zero.ToHexString());
            Assert.Equal(handle, IntPtrs.FromHexString("1a2b"));
            // Lowercase hex is accepted, and a blank string gives IntPtr.Zero.
            Assert.Equal(IntPtr.Zero, IntPtrs.FromHexString(" "));
        }
    }
}
