using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Config
{
    /// <summary>
    /// Holds the configured key issuers. The list is created empty, so it is never null after
    /// construction.
    /// </summary>
    public class KeyIssuerConfiguration
    {
        public KeyIssuerConfiguration() {
            Issuers = new List<NameTypeConfiguration>();
        }
        public List<NameTypeConfiguration> Issuers { get; set; }
    }
}
