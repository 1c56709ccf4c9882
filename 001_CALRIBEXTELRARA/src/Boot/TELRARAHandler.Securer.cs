using CALRIBEX.TELRARA.Module.Endpoint;

namespace CALRIBEX.TELRARA.Boot
{
    public partial class TELRARAHandler
    {
        static partial void GetSecurer(string name, ref IEndpointSecurer securer)
        {
            var field = typeof(EndpointSecurer).GetField(name);
            if (field != null)
                securer = (IEndpointSecurer)field.GetValue(null);
        }
    }
}
