using CALRIBEX.TELRARA.API.Handler;

namespace CALRIBEX.TELRARA.Example
{
    /// <summary>
    /// An RPC endpoint: GET {listen path}rpc/greeting calls get_greeting.
    /// </summary>
    public class GreetingApi : RpcApiHandler
    {
        public Greeting get_greeting()
        {
            return new Greeting { Text = "Hello from CALRIBEX.TELRARA" };
        }
    }

    public class Greeting
    {
        public string Text { get; set; }
    }
}
