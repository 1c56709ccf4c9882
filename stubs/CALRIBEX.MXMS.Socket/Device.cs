// Stand-in for CALRIBEX.MXMS.Socket.Device, from the socket server CALRIBEX.MXMS (another product of
// the same maker, which can't be had). TELRARA only passes it on (Channel.Device), so it is opaque.
namespace CALRIBEX.MXMS.Socket
{
    /// <summary>
    /// The device on the other end of a connection.
    /// </summary>
    public class Device
    {
    }
}
