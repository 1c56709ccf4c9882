using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;

namespace CALRIBEX.TELRARA.Module.Endpoint
{
    #region Host Factories

    public class AjaxServiceHost:
        WebServiceHost
    {
        bool _requireSSL;

        public AjaxServiceHost(Type serviceType, bool requireSSL)
            : base(serviceType)
        {
            _requireSSL = requireSSL;
        }

        /// <summary>
        /// Called by the framework to enable behaviors and contract options
        /// that are specific to using the REST endpoint.
        /// </summary>
        protected override void OnOpening()
        {
            base.OnOpening();

            // Enable debugging in debug builds
            var serviceDebugBehavior =
                Description.Behaviors.Find<ServiceDebugBehavior>();

            if (serviceDebugBehavior == null)
            {
                serviceDebugBehavior = new ServiceDebugBehavior();
                Description.Behaviors.Add(serviceDebugBehavior);
            }

#if DEBUG
            serviceDebugBehavior.IncludeExceptionDetailInFaults = true;
#else
            serviceDebugBehavior.IncludeExceptionDetailInFaults = false;
#endif

            var serviceAuthorizationBehavior =
                Description.Behaviors.Find<ServiceAuthorizationBehavior>();

            if (serviceAuthorizationBehavior == null)
            {
                serviceAuthorizationBehavior =
                    new ServiceAuthorizationBehavior();
                Description.Behaviors.Add(serviceAuthorizationBehavior);
            }

            serviceAuthorizationBehavior.PrincipalPermissionMode =
                PrincipalPermissionMode.None;

            foreach (ServiceEndpoint endpoint in Description.Endpoints)
            {
                // Remove legacy behavior
                WebHttpBehavior b =
                    endpoint.Behaviors.Find<WebHttpBehavior>();

                if (b != null)
                {
                    endpoint.Behaviors.Remove(b);
                }

                // Add AJAX behavior to each endpoint in this service.
                var behavior = new WebScriptEnablingBehavior();
                behavior.HelpEnabled = false;

                // Setup the defaults.
                behavior.DefaultBodyStyle = WebMessageBodyStyle.WrappedRequest;
                behavior.DefaultOutgoingRequestFormat = WebMessageFormat.Json;
                behavior.DefaultOutgoingResponseFormat = WebMessageFormat.Json;

                endpoint.Behaviors.Add(behavior);

                // Enable large body deserialization
                foreach (var operation in endpoint.Contract.Operations)
                {
                    var dataContractBehavior =
                        operation.Behaviors.Find<DataContractSerializerOperationBehavior>();

                    if (dataContractBehavior == null)
                    {
                        dataContractBehavior = new DataContractSerializerOperationBehavior(operation);
                        operation.Behaviors.Add(dataContractBehavior);
                    }

                    dataContractBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
                }

                // Override a few binding settings
                WebHttpBinding binding = endpoint.Binding as WebHttpBinding;
                binding.SendTimeout = new TimeSpan(1, 0, 0);
                binding.MaxBufferPoolSize = Int32.MaxValue;
                binding.MaxBufferSize = Int32.MaxValue;
                binding.MaxReceivedMessageSize = Int32.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;

                if (_requireSSL)
                {
                    binding.Security.Mode = WebHttpSecurityMode.Transport;
                }
            }
        }
    }

    public class AjaxServiceHostFactory : 
        WebServiceHostFactory
    {
        bool _requireSSL;

        public AjaxServiceHostFactory(bool requireSSL)
        {
            _requireSSL = requireSSL;
        }

        /// <summary>
        /// Creates a new <see cref="AjaxServiceHost"/> used to host a service endpoint.
        /// </summary>
        /// <param name="serviceType">Type of service the host will expose </param>
        /// <param name="baseAddresses">Array of base addresses for the
        /// service endpoint to listen at</param>
        protected override ServiceHost CreateServiceHost(Type serviceType,
                                                Uri[] baseAddresses)
        {
            var host = new AjaxServiceHost(serviceType,
                                        _requireSSL);

            var addresses = _requireSSL ?
                                    baseAddresses.Where(i => i.Scheme == "https") :
                                    baseAddresses.Where(i => i.Scheme == "http");

            foreach (var i in addresses)
            {
                host.AddServiceEndpoint(serviceType, new WebHttpBinding(), i);
            }

            return host;
        }
    }

    public class ApplicationServiceHostFactory : 
        WebServiceHostFactory
    {
        bool _requireSSL;

        public ApplicationServiceHostFactory(bool requireSSL)
        {
            _requireSSL = requireSSL;
        }

        /// <summary>
        /// Creates a new <see cref="ApplicationServiceHost"/> used to host a service endpoint.
        /// </summary>
        /// <param name="serviceType">Type of service the host will expose </param>
        /// <param name="baseAddresses">Array of base addresses for the
        /// service endpoint to listen at</param>
        protected override ServiceHost CreateServiceHost(Type serviceType,
                                                Uri[] baseAddresses)
        {
            var host = new ApplicationServiceHost(serviceType,
                                        _requireSSL);

            var addresses = _requireSSL ?
                                    baseAddresses.Where(i => i.Scheme == "https") :
                                    baseAddresses.Where(i => i.Scheme == "http");

            foreach (var i in addresses)
            {
                // Setup endpoint behaviors
                var mexBehavior = host.Description.Behaviors.Find<ServiceMetadataBehavior>();
                if (mexBehavior == null)
                {
                    mexBehavior = new ServiceMetadataBehavior();
                    host.Description.Behaviors.Add(mexBehavior);
                }
                mexBehavior.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;

                // Setup metadata exchange endpoint
                Binding b; 
                
                if (_requireSSL)
                {
                    b = MetadataExchangeBindings.CreateMexHttpsBinding();
                    mexBehavior.HttpsGetEnabled = true;
                }
                else
                {
                    b = MetadataExchangeBindings.CreateMexHttpBinding();
                    mexBehavior.HttpGetEnabled = true;
                }

                host.AddServiceEndpoint("IMetadataExchange", b, i + "/mex");

                // Setup service endpoint
                var binding = new WSHttpBinding();

                if (_requireSSL)
                    binding.Security.Mode = SecurityMode.Transport;
                else
                    binding.Security.Mode = SecurityMode.None;

                host.AddServiceEndpoint(serviceType, binding, i);
            }

            return host;
        }
    }

    #endregion
}
