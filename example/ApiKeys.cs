using CALRIBEX.TELRARA.Boot;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Security.Client;

namespace CALRIBEX.TELRARA.Example
{
    /// <summary>
    /// API keys for the site (site/apikey): a new ApiKeyClient whose profile names the access
    /// policies it gets ("full" or "readonly", registered by ExampleModule), with a key made by
    /// ApiKeyClient.GenerateKey. A request sends it as "Authorization: apikey KEY".
    /// </summary>
    public static class ApiKeys
    {
        /// <summary>
        /// Starts the application on the site's files, as site/start does but without the socket
        /// (the started site holds its port), and makes a key in the site's store.
        /// </summary>
        public static string Create(string siteDirectory, string name, string profile)
        {
            var configuration = ApplicationConfiguration.Load(System.IO.Path.Combine(siteDirectory, TELRARAHandler.ConfigurationFileName));
            configuration.Environment.WorkingDirectoryPath = System.IO.Path.Combine(siteDirectory, configuration.Environment.WorkingDirectoryPath);
            configuration.Socket = null;
            TELRARAHandler.Start(configuration);
            return Create(name, profile);
        }

        public static string Create(string name, string profile)
        {
            var client = new ApiKeyClient { Name = name, Profile = profile, IsEnabled = true };
            client.GenerateKey();
            EntityStore.Flush();
            return client.ClientKey;
        }
    }
}
