using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Communication.Email;
using CALRIBEX.TELRARA.Model.Planning;
using CALRIBEX.TELRARA.Model.Sales;
using CALRIBEX.TELRARA.Security.AccessPolicy.BuiltIn;

// The modules this application uses; the start registers them and runs their Validate.
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.Accounting))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.CMS))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.CRM))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.FAQ))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.Planning))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.Tasks))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.ProductManagement))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.Webshop))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.Warehouse))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.Messaging))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.MailingList))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.Poll))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.Statistics))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.EntityHistoryModule))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Module.FileStoreModule))]
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Example.ExampleModule))]

namespace CALRIBEX.TELRARA.Example
{
    /// <summary>
    /// Registers what the modules' Validate asks of an application, the access policies that the
    /// profiles of clients and users name, and the socket API.
    /// </summary>
    public class ExampleModule : Model.Module
    {
        protected override void Initialize()
        {
            RegisterType<Newsletter>();
            RegisterType<Appointment>();
            Application.Current.Mapping.Security.RegisterAccessPolicy<FullAccessPolicy>("full", "Full access");
            Application.Current.Mapping.Security.RegisterAccessPolicy<ReadOnlyAccessPolicy>("readonly", "Read only");
            // Over the socket: "greeting.get_greeting", also before setAccessToken.
            Application.Current.Mapping.API.RegisterSocketApi<GreetingApi>("greeting", true);
        }
    }

    /// <summary>
    /// The MailingList module needs at least one mailing list class; this one goes to the stored
    /// customers (the Webshop module's Customer).
    /// </summary>
    [PersistedEntity]
    public class Newsletter : MailingList
    {
        public override IEnumerable<IMailable> GetReceipients()
        {
            return EntityStore.Query<Customer>();
        }
    }

    /// <summary>
    /// The Planning module needs an entity that can be planned.
    /// </summary>
    [PersistedEntity]
    public class Appointment : StorableObject, IPlannable
    {
        [PersistedState]
        public virtual string Subject { get; set; }
    }
}
