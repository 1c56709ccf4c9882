// Stand-in for the socket server of CALRIBEX.MXMS (another product of the same maker, which can't be
// had): a TCP listener on 127.0.0.1. Each message is framed as a 4-byte big-endian length followed by
// that many bytes. Each connection has its own thread: OnConnect is raised on it, then its messages are
// read and handed to OnMessage on it, one at a time.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CALRIBEX.MXMS.Socket
{
    public class SocketServer
    {
        private readonly TcpListener _listener;

        /// <summary>
        /// Port 0 takes a free port; Port tells which after Start.
        /// </summary>
        public SocketServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public event Action<ISocket, Device> OnConnect;

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return; // stopped
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                var socket = new TcpSocket(client);
                new Thread(() =>
                {
                    var onConnect = OnConnect;
                    if (onConnect != null) onConnect(socket, new Device());
                    socket.Receive();
                }) { IsBackground = true }.Start();
            }
        }

        private class TcpSocket : ISocket
        {
            private readonly TcpClient _client;
            private readonly NetworkStream _stream;
            private readonly object _sendLock = new object();

            public TcpSocket(TcpClient client)
            {
                _client = client;
                _stream = client.GetStream();
            }

            public event Action<ISocket, Stream> OnMessage;
            public event Action<ISocket> OnClose;

            public void Send(byte[] message)
            {
                var length = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(message.Length));
                lock (_sendLock)
                {
                    _stream.Write(length, 0, length.Length);
                    _stream.Write(message, 0, message.Length);
                    _stream.Flush();
                }
            }

            /// <summary>
            /// Reads messages until the other end closes; a message its handler can't take ends the
            /// connection too.
            /// </summary>
            public void Receive()
            {
                try
                {
                    byte[] length;
                    while ((length = Read(4)) != null)
                    {
                        var message = Read(IPAddress.NetworkToHostOrder(BitConverter.ToInt32(length, 0)));
                        if (message == null) break;
                        var onMessage = OnMessage;
                        if (onMessage != null) onMessage(this, new MemoryStream(message));
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    _client.Close();
                    var onClose = OnClose;
                    if (onClose != null) onClose(this);
                }
            }

            /// <summary>
            /// Null when the connection ends first.
            /// </summary>
            private byte[] Read(int count)
            {
                var buffer = new byte[count];
                int read = 0;
                while (read < count)
                {
                    int n = _stream.Read(buffer, read, count - read);
                    if (n == 0) return null;
                    read += n;
                }
                return buffer;
            }
        }
    }
}
