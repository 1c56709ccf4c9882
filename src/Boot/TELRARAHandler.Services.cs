using System.ServiceModel.Activation;
using System.Web.Routing;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Module.Endpoint;

namespace CALRIBEX.TELRARA.Boot
{
    public partial class TELRARAHandler
    {
        /// <summary>
        /// Adds a route for each configured WCF service: an AJAX (JSON) host or a WSHttp host.
        /// Mono's System.ServiceModel.Activation has no ServiceRoute, so Start calls this only when
        /// services are configured.
        /// </summary>
        private static void AddServiceRoutes(ApplicationConfiguration configuration)
        {
            foreach (ServiceEndpointConfiguration service in configuration.Services)
            {
                RouteTable.Routes.Add(new ServiceRoute(service.Path, service.IsAjaxService
                    ? (ServiceHostFactoryBase)new AjaxServiceHostFactory(service.RequireSSL)
                    : new ApplicationServiceHostFactory(service.RequireSSL), service.Type));
            }
        }
    }
}
