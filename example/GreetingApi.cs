using CALRIBEX.TELRARA.API.Handler;

namespace CALRIBEX.TELRARA.Example
{
    /// <summary>
    /// An RPC endpoint: GET {listen path}rpc/greeting calls get_greeting; also the socket API
    /// "greeting". It greets the client that the request's key (or the channel's access token)
    /// belongs to.
    /// </summary>
    public class GreetingApi : RpcApiHandler
    {
        public Greeting get_greeting()
        {
            var client = Application.SecurityContext == null ? null : Application.SecurityContext.Client;
            return new Greeting { Text = "Hello " + (client == null ? "guest" : client.Name) + ", from CALRIBEX.TELRARA" };
        }
    }

    public class Greeting
    {
        public string Text { get; set; }
    }
}
