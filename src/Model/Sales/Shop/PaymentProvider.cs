using System;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Sales.Payment.Provider;

namespace CALRIBEX.TELRARA.Model.Sales.Shop
{
    [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](4,9)")]
    [ModuleItem("Module_Administration", SubModuleName = "Module_Webshop")]
    [PersistedEntity]
    public class PaymentProvider : StorableObject
    {
        [PersistedState]
        [Searchable]
        public virtual string Name { get; set; }

        [PersistedState]
        [AvailablePermission(AuthorizationLevel.None)]
        public virtual Type Provider { get; set; }

        /// <summary>
        /// Creates a fresh provider instance on every call; Provider needs a public parameterless
        /// constructor, and a type that is not an IPaymentProvider yields null.
        /// </summary>
        public virtual IPaymentProvider GetProvider()
        {
            return Activator.CreateInstance(this.Provider) as IPaymentProvider;
        }

        /// <summary>
        /// Shown in lists and pickers, so a null Name shows as empty.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
