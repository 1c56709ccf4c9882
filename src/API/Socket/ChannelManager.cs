using System.Collections.Generic;
using CALRIBEX.MXMS.Socket;

namespace CALRIBEX.TELRARA.API.Socket
{
    public class ChannelManager
    {
        private List<Channel> _channels = new List<Channel>();

        public void Register(ISocket socket, Device device)
        {
            var channel = new Channel(socket, device);
            _channels.Add(channel);
            // Current reads this cache entry, not _channels.
            Application.Current.Cache.SetValue(channel);
        }

        public void UnRegister(Channel channel)
        {
            _channels.Remove(channel);
        }

        public Channel Current => Application.Current.Cache.GetValue<Channel>();
    }
}
