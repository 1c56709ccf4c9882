// Stand-in for CALRIBEX.MXMS.Socket.ISocket, from the socket server CALRIBEX.MXMS (another product of
// the same maker, which can't be had). Only the members TELRARA's API/Socket/Channel.cs calls.
using System;
using System.IO;

namespace CALRIBEX.MXMS.Socket
{
    /// <summary>
    /// One connection: every whole message received comes as a stream, Send writes one message.
    /// </summary>
    public interface ISocket
    {
        event Action<ISocket, Stream> OnMessage;
        event Action<ISocket> OnClose;
        void Send(byte[] message);
    }
}
