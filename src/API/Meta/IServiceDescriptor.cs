using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.Security.Client;

namespace CALRIBEX.TELRARA.API.Meta
{
    /// <summary>
    /// Operations are created per verb and path for the current client.
    /// </summary>
    public interface IServiceDescriptor
    {
        IOperation CreateOperation(APIMethod method, string path);

        Client Client { get; }
    }
}
