/*
 * Web service host that adjusts two service behaviors while it opens. Both behaviors are looked up
 * first and added only when absent, because Description.Behaviors is keyed by type and rejects a
 * second entry of the same type. The settings are applied after base.OnOpening, so they override
 * whatever the base setup put in place.
 */
using System;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;

namespace CALRIBEX.TELRARA.Module.Endpoint
{
	public class ApplicationServiceHost : WebServiceHost
	{
		public ApplicationServiceHost(Type serviceType, Boolean requireSSL) : base(serviceType)
		{
			this._requireSSL = requireSSL;
		}

		private Boolean _requireSSL;

		protected override void OnOpening()
		{
			base.OnOpening();

			// Faults sent to clients never carry exception details, whatever the configuration
			// said.
			ServiceDebugBehavior debug = Description.Behaviors.Find<ServiceDebugBehavior>();

			if (debug == null)
			{
				debug = new ServiceDebugBehavior();
				Description.Behaviors.Add(debug);
			}

			debug.IncludeExceptionDetailInFaults = false;

			// With PrincipalPermissionMode.None, the service does not set a principal on the
			// calling thread.
			ServiceAuthorizationBehavior authorization = Description.Behaviors.Find<ServiceAuthorizationBehavior>();

			if (authorization == null)
			{
				authorization = new ServiceAuthorizationBehavior();
				Description.Behaviors.Add(authorization);
			}

			authorization.PrincipalPermissionMode = PrincipalPermissionMode.None;
		}
	}
}
