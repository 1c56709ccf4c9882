using CALRIBEX.TELRARA.API.Socket;

namespace CALRIBEX.TELRARA
{
    public partial class ApplicationContext
    {
        private readonly ChannelManager _socketManager = new ChannelManager();

        public ChannelManager SocketManager
        {
            get { return _socketManager; }
        }
    }
}
