using System;
using CALRIBEX.TELRARA.Adapter;

namespace CALRIBEX.TELRARA
{
    public static partial class Application
    {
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
