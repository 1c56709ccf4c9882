namespace CALRIBEX.TELRARA.Adapter.NHibernate.Cache
{
    using System.Collections.Generic;

    /// <summary>
    /// Holds one cache region name with its expiration and priority values, exposed as a dictionary
    /// keyed by those two names.
    /// </summary>
    public class CacheConfig
    {
        private readonly Dictionary<string, string> properties;
        private readonly string regionName;

        public CacheConfig(string region, string expiration, string priority)
        {
            regionName = region;
            // Both keys are always present, even when the passed value is null.
            properties = new Dictionary<string, string>() { { "expiration", expiration }, { "priority", priority } };
        }

        public string Region { get { return regionName; } }

        public IDictionary<string, string> Properties { get { return properties; } }
    }
}
