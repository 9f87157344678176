/*
 * Serves the same 8 bytes twice from a local HttpListener. A download without a cap must return
 * them unchanged, and one capped at 5 bytes must throw InvalidDataException. A 30-day timeout must
 * be refused by the constructor.
 */
#region Using directives

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class WebClientWithTimeoutTests
    {
        [Fact]
        public void DownloadsWithinTheSizeCap()
        {
            var body = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            // Port 0 lets the system choose a free port; the probe is stopped so the listener can
            // take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                var server = Task.Run(() =>
                {
                    // Exactly two requests are answered, one for each download below.
                    for (var i = 0; i < 2; i++)
                    {
                        var response = listener.GetContext().Response;
                        response.OutputStream.Write(body, 0, body.Length);
                        response.Close();
                    }
                });

                Assert.Equal(body, new WebClientWithTimeout(TimeSpan.FromSeconds(10)).DownloadData(url));
                var ex = Assert.Throws<InvalidDataException>(
                    () => new WebClientWithTimeout(TimeSpan.FromSeconds(10), maxLength: 5).DownloadData(url));
                Assert.Equal("Data at '" + url + "' is longer than the allowed maximum of 5", ex.Message);
                // Checks that the server task finished both responses within ten seconds instead
                // of hanging.
                Assert.True(server.Wait(TimeSpan.FromSeconds(10)));
            }

            Assert.Throws<ArgumentOutOfRangeException>(() => new WebClientWithTimeout(TimeSpan.FromDays(30)));
        }
    }
}
