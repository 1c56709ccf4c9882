using System;
using CALRIBEX.TELRARA.Adapter;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Workflow;

namespace CALRIBEX.TELRARA.Boot
{
    public partial class TELRARAHandler
    {
        /// <summary>
        /// With a stored connection string, implements the store on first start (the schema of
        /// every mapped type, then the modules' implement scripts) and upgrades its schema when the
        /// application version differs from the stored one. Without one the store stays
        /// unconfigured (Application.IsConfigured is false).
        /// </summary>
        private static void ImplementStore()
        {
            if (!Config.Configuration.Exists<StorageAdapterConfiguration>()) return;
            var storage = Config.Configuration.Load<StorageAdapterConfiguration>();
            if (String.IsNullOrEmpty(storage.ConnectionString)) return;

            using (var adapter = (IAdapter)Activator.CreateInstance(Application.Configuration.EntityStore.Adapter.Type))
            {
                var implementable = adapter as IImplementableAdapter;
                if (implementable == null) return;

                if (String.IsNullOrEmpty(storage.Version))
                {
                    typeof(TELRARAHandler).TraceInformation("Implementing the entity store.");
                    implementable.Implement(storage.ConnectionString, false);
                    foreach (Type script in Application.Current.Mapping.ImplementScripts)
                    {
                        ((IPackage)Activator.CreateInstance(script)).Apply();
                    }
                    EntityStore.Flush();
                }
                else if (storage.Version != Application.Version.ToString())
                {
                    typeof(TELRARAHandler).TraceInformation("Upgrading the entity store from version {0} to {1}.", storage.Version, Application.Version);
                    implementable.Update();
                }
            }
        }

        /// <summary>
        /// Ends the request's unit of work in the entity store: flushed after the endpoint
        /// answered, rolled back when it failed.
        /// </summary>
        private static void EndUnitOfWork(bool success)
        {
            EntityStore.EndUnitOfWork(success);
        }
    }
}
