using CALRIBEX.TELRARA.Cache;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.API.Socket;

namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// The instance behind Application.Current.
    /// </summary>
    public partial class ApplicationContext
    {
        /// <summary>
        /// The cache provider, mapping configuration and channel manager are created with this
        /// context and live as long as it does, one of each per application.
        /// </summary>
        private readonly ASPNETCacheProvider _cacheProvider = new ASPNETCacheProvider();
        private readonly ApplicationMappingConfiguration _mapping = new ApplicationMappingConfiguration();
        private readonly ChannelManager _socketManager = new ChannelManager();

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
            // Read afresh on every access; keep no reference to the result beyond the current
            // request.
            get { return _cacheProvider.Request; }
        }

        public ApplicationMappingConfiguration Mapping
        {
            get { return _mapping; }
        }

        public ChannelManager SocketManager
        {
            get { return _socketManager; }
        }
    }
}
