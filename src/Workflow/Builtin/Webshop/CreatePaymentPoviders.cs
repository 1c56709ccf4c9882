using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model.Sales.Payment.Provider;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Sales.Shop;

namespace CALRIBEX.TELRARA.Workflow.Builtin.Webshop
{
    /// <summary>
    /// Implement script of the webshop: stores a PaymentProvider for every payment provider class
    /// in the loaded assemblies that has none yet. Named as an initializer in the application
    /// configuration it does so at every start, so a store implemented before gets them too.
    /// </summary>
    public class CreatePaymentPoviders : IPackage, IApplicationInitializer
    {
        public void Initialize()
        {
            if (!Application.IsConfigured) return;
            Apply();
            EntityStore.Flush();
        }

        public void Apply()
        {
            foreach (var type in GetProviderTypes())
            {
                Store(type);
            }
        }

        internal static IEnumerable<Type> GetProviderTypes()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IPaymentProvider).IsAssignableFrom(t))
                .ToList();
        }

        /// <summary>
        /// Saves the provider record unless the provider type has one.
        /// </summary>
        private void Store(Type providerType)
        {
            if (!EntityStore.Query<PaymentProvider>().Any(p => p.Provider == providerType))
            {
                EntityHelper.Save(new PaymentProvider() { Name = providerType.Name, Provider = providerType });
            }
        }
    }
}
