using System;

namespace CALRIBEX.TELRARA.Adapter
{
    /// <summary>
    /// Describes a connected data store: server, store name and version.
    /// </summary>
    public class StoreInformation
    {
        public string Server { get; set; }
        public string StoreName { get; set; }
        public Version Version { get; set; }
    }
}
