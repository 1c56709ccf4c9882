using CALRIBEX.TELRARA.Cache;
using CALRIBEX.TELRARA.Config;

namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// The instance behind Application.Current.
    /// </summary>
    public partial class ApplicationContext
    {
        private readonly ASPNETCacheProvider _cacheProvider = new ASPNETCacheProvider();

        public ApplicationContext(ApplicationConfiguration configuration)
        {
            Configuration = configuration;
        }

        public ApplicationConfiguration Configuration { get; private set; }

        /// <summary>
        /// The cache of the current request.
        /// </summary>
        public ICacheAccessor Cache
        {
            get { return _cacheProvider.Request; }
        }
    }
}
