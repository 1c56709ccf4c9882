using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// The site's application with its store and its socket server on a free port.
    /// </summary>
    public class SiteSocketFixture : SiteStoreFixture
    {
        /// <summary>
        /// The port is picked here and passed to the base fixture, which starts the socket server
        /// on it.
        /// </summary>
        public SiteSocketFixture() : base(SocketTests.GetFreePort())
        {
        }
    }

    /// <summary>
    /// JSON-RPC over the socket server the start opens (the CALRIBEX.MXMS stand-in) to the socket API
    /// the example registers ("greeting"): a message is a 4-byte big-endian length and the JSON.
    /// </summary>
    [Collection("EntityStore")]
    public class SocketTests : IClassFixture<SiteSocketFixture>
    {
        private readonly int _port;

        public SocketTests(SiteSocketFixture site)
        {
            _port = site.SocketPort;
        }

        [Fact]
        public void TheExamplesSocketApiAnswersAnonymouslyAndGreetsTheClientAfterSetAccessToken()
        {
            // The ten-second receive timeout makes a server that never answers fail the test
            // instead of hanging it.
            using (var client = new TcpClient("127.0.0.1", _port) { ReceiveTimeout = 10000 })
            {
                var stream = client.GetStream();
                var id = Guid.NewGuid().ToString();
                // The first call carries no token, so the greeting is for "guest".
                var response = Call(stream, "{\"jsonrpc\":\"2.0\",\"id\":\"" + id + "\",\"method\":\"greeting.get_greeting\",\"params\":[]}");
                Assert.Equal(id, (string)response["id"]);
                Assert.Equal("Hello guest, from CALRIBEX.TELRARA", (string)response["result"]["text"]);

                string key = Example.ApiKeys.Create("socket client", "full");
                // The reply is ignored. The token then applies to this connection's later calls.
                Call(stream, "{\"jsonrpc\":\"2.0\",\"id\":\"" + Guid.NewGuid() + "\",\"method\":\"setAccessToken\",\"params\":[\"apikey " + key + "\"]}");
                response = Call(stream, "{\"jsonrpc\":\"2.0\",\"id\":\"" + Guid.NewGuid() + "\",\"method\":\"greeting.get_greeting\",\"params\":[]}");
                Assert.Equal("Hello socket client, from CALRIBEX.TELRARA", (string)response["result"]["text"]);
            }
        }

        [Fact]
        public void AnUnknownMethodGivesMethodNotFound()
        {
            using (var client = new TcpClient("127.0.0.1", _port) { ReceiveTimeout = 10000 })
            {
                var response = Call(client.GetStream(), "{\"jsonrpc\":\"2.0\",\"id\":\"" + Guid.NewGuid() + "\",\"method\":\"greeting.wave\",\"params\":[]}");

                // -32601 is the JSON-RPC 2.0 code for "Method not found".
                Assert.Equal(-32601, (int)response["error"]["code"]);
            }
        }

        public static int GetFreePort()
        {
            // Port 0 lets the OS choose an unused port. The listener is stopped so that the socket
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static JObject Call(NetworkStream stream, string json)
        {
            var body = Encoding.UTF8.GetBytes(json);
            // HostToNetworkOrder then BitConverter puts the length on the wire big-endian: a
            // 300-byte body is sent as 00 00 01 2C.
            stream.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(body.Length)), 0, 4);
            stream.Write(body, 0, body.Length);

            // The reader is not disposed, because disposing a BinaryReader closes the stream that
            // the next call on this connection needs.
            var reader = new BinaryReader(stream);
            // ReadInt32 reads little-endian, so NetworkToHostOrder swaps the big-endian prefix
            // back on a little-endian host.
            int length = IPAddress.NetworkToHostOrder(reader.ReadInt32());
            return JObject.Parse(Encoding.UTF8.GetString(reader.ReadBytes(length)));
        }
    }
}
