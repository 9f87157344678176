/*
 * Tests that a MessagePacket with an ArgumentsAndOptions payload survives conversion to bytes and
 * back. The test checks its header fields and the payload's arguments and options.
 */
#region Using directives

using System;
using System.Diagnostics;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class MessagePacketTests
    {
        [Fact]
        public void MessagePacketWithRequestRoundTrips()
        {
            // The payload has two positional arguments and two named options whose values are of
            // different types.
            var request = new ArgumentsAndOptions(new StringList("Translate", "movie.srt"),
                new ArgumentList { new Argument("language", "de-DE"), new Argument("lines", 12) });
            var conversationId = Guid.NewGuid();

            var bytes = new MessagePacket(request, conversationId).ToByteArray();
            var packet = MessagePacket.FromByteArray(bytes);

            // The source process id is expected to be the current process, taken when the packet
            // is built.
            Assert.Equal(Process.GetCurrentProcess().Id, packet.SourceProcessId);
            Assert.Equal(conversationId, packet.ConversationId);
            // ClassName holds the payload's full type name.
            Assert.Equal(typeof(ArgumentsAndOptions).FullName, packet.ClassName);
            var received = Assert.IsType<ArgumentsAndOptions>(packet.Object);
            Assert.Equal(new[] { "Translate", "movie.srt" }, received.Arguments);
            // Option order survives the round trip, and the int 12 comes back as an int, not as
            // text.
            Assert.Equal(new object[] { "language", "de-DE", "lines", 12 },
                new object[] { received.Options[0].Name, received.Options[0].Value, received.Options[1].Name, received.Options[1].Value });
        }
    }
}
