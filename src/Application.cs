using System;
using System.Web;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Adapter;

namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// The running application: its configuration, listen path and URLs. The start handler
    /// (Boot.TELRARAHandler) initializes it once; Current holds the instance members.
    /// </summary>
    public static partial class Application
    {
        /// <summary>
        /// Null until the application is initialized.
        /// </summary>
        public static ApplicationConfiguration Configuration { get; private set; }

        /// <summary>
        /// The listen path relative to the web application, without a leading slash ("api/").
        /// </summary>
        public static string ListenPath { get; private set; }

        /// <summary>
        /// Null until the application is initialized.
        /// </summary>
        public static ApplicationContext Current { get; private set; }

        public static Version Version
        {
            get { return typeof(Application).Assembly.GetName().Version; }
        }

        /// <summary>
        /// Sets the configuration and the listen path; called once by the start.
        /// </summary>
        public static void Initialize(ApplicationConfiguration configuration, string listenPath)
        {
            Configuration = configuration;
            ListenPath = listenPath ?? String.Empty;
            Current = new ApplicationContext(configuration);
        }

        /// <summary>
        /// The rooted path of the listen path followed by path: "/" + application path + ListenPath + path.
        /// </summary>
        public static string GetPath(string path)
        {
            string root = HttpRuntime.AppDomainAppVirtualPath ?? "/";
            if (!root.EndsWith("/")) root += "/";
            return root + ListenPath + path;
        }

        public static string GetUrl(string path)
        {
            return GetPath(path);
        }

        /// <summary>
        /// The stamp of the last modification goes into the URL so a changed file gets a new address.
        /// </summary>
        public static string GetUrl(string path, DateTime? lastModified)
        {
            if (!lastModified.HasValue) return GetUrl(path);
            return String.Format("{0}{1}v={2}", GetUrl(path), path.Contains("?") ? "&" : "?", lastModified.Value.ToUniversalTime().Ticks);
        }

        public static string GetSigninUrl(string returnPath)
        {
            return String.Format("{0}?returnUrl={1}", GetUrl("signin"), HttpUtility.UrlEncode(returnPath));
        }

        /// <summary>
        /// True once the configuration is loaded and the configured storage adapter reports that
        /// its store is set up (connection string stored, database present).
        /// </summary>
        public static bool IsConfigured
        {
            get
            {
                if (Configuration == null || Configuration.EntityStore.Adapter.Type == null) return false;
                using (var adapter = (IAdapter)Activator.CreateInstance(Configuration.EntityStore.Adapter.Type))
                {
                    var implementable = adapter as IImplementableAdapter;
                    return implementable != null && implementable.IsConfigured;
                }
            }
        }
    }
}
