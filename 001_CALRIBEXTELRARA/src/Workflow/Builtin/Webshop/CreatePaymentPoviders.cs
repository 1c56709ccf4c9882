using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Model.Sales.Payment.Provider;

namespace CALRIBEX.TELRARA.Workflow.Builtin.Webshop
{
    /// <summary>
    /// Implement script of the webshop: stores a PaymentProvider for every payment provider class
    /// in the loaded assemblies that has none yet.
    /// </summary>
    public partial class CreatePaymentPoviders : IPackage
    {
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
        /// Saves the provider record (CreatePaymentPoviders.EntityStore.cs, with the entity store).
        /// </summary>
        partial void Store(Type providerType);
    }
}
