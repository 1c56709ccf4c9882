using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class TestSocketApi
    {
        public string Greet(string name)
        {
            return "Hello " + name;
        }
    }

    /// <summary>
    /// JSON-RPC over the socket server the start opens (the CALRIBEX.MXMS stand-in): a message is a
    /// 4-byte big-endian length and the JSON.
    /// </summary>
    [Collection("Application")]
    public class SocketTests
    {
        public SocketTests()
        {
            TestApplication.EnsureStarted();
            Application.Current.Mapping.API.RegisterSocketApi<TestSocketApi>("greeter", true);
        }

        [Fact]
        public void ACallIsAnsweredWithTheResultOfTheSocketApiMethod()
        {
            var id = Guid.NewGuid().ToString();
            var response = Call("{\"jsonrpc\":\"2.0\",\"id\":\"" + id + "\",\"method\":\"greeter.greet\",\"params\":[\"Ann\"]}");

            Assert.Equal(id, (string)response["id"]);
            Assert.Equal("Hello Ann", (string)response["result"]);
        }

        [Fact]
        public void AnUnknownMethodGivesMethodNotFound()
        {
            var response = Call("{\"jsonrpc\":\"2.0\",\"id\":\"" + Guid.NewGuid() + "\",\"method\":\"greeter.wave\",\"params\":[]}");

            Assert.Equal(-32601, (int)response["error"]["code"]);
        }

        public static int GetFreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static JObject Call(string json)
        {
            using (var client = new TcpClient("127.0.0.1", TestApplication.SocketPort) { ReceiveTimeout = 10000 })
            {
                var stream = client.GetStream();
                var body = Encoding.UTF8.GetBytes(json);
                stream.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(body.Length)), 0, 4);
                stream.Write(body, 0, body.Length);

                var reader = new BinaryReader(stream);
                int length = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                return JObject.Parse(Encoding.UTF8.GetString(reader.ReadBytes(length)));
            }
        }
    }
}
