using CALRIBEX.MXMS.Socket;
using CALRIBEX.TELRARA.Config;

namespace CALRIBEX.TELRARA.Boot
{
    public partial class TELRARAHandler
    {
        /// <summary>
        /// With a socket configured, starts the socket server (the CALRIBEX.MXMS stand-in in stubs/);
        /// each connection is registered as a JSON-RPC channel with the application's SocketManager.
        /// </summary>
        private static void StartSocketServer(ApplicationConfiguration configuration)
        {
            if (configuration.Socket == null) return;
            var server = new SocketServer(configuration.Socket.Port);
            server.OnConnect += (socket, device) => Application.Current.SocketManager.Register(socket, device);
            server.Start();
        }
    }
}
