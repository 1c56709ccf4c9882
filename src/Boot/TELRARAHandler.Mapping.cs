using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;
using System.Web.Hosting;
using CALRIBEX.TELRARA.Mapping;

namespace CALRIBEX.TELRARA.Boot
{
    public partial class TELRARAHandler
    {
        /// <summary>
        /// Registers the key issuers of the built-in clients under their IssuerName, and the
        /// modules that the application's assemblies require ([assembly: RequiredModule]) and runs
        /// each module's Validate; a failing module stops the start with its message.
        /// </summary>
        private static void BuildMapping()
        {
            ApplicationMappingConfiguration mapping = Application.Current.Mapping;
            mapping.Security.RegisterKeyIssuer<Security.KeyIssuer.ApiKeyIssuer>("apikey");
            mapping.Security.RegisterKeyIssuer<Security.KeyIssuer.BasicKeyIssuer>("basic");
            mapping.RegisterType(typeof(Security.Client.ApiKeyClient));
            mapping.RegisterType(typeof(Security.Client.BasicApiClient));
            mapping.RegisterModules(GetApplicationAssemblies());
        }

        /// <summary>
        /// Under ASP.NET the site's bin assemblies (loaded by the build manager); otherwise the
        /// assemblies loaded in the domain.
        /// </summary>
        private static IEnumerable<Assembly> GetApplicationAssemblies()
        {
            if (HostingEnvironment.IsHosted)
            {
                return BuildManager.GetReferencedAssemblies().Cast<Assembly>().ToList();
            }
            return AppDomain.CurrentDomain.GetAssemblies();
        }
    }
}
