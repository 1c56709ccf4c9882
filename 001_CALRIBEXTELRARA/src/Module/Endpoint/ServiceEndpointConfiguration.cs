using System;

namespace CALRIBEX.TELRARA.Module.Endpoint
{
	/// <summary>
	/// Service endpoint configuration
	/// </summary>
	public class ServiceEndpointConfiguration
	{
		/// <summary>
		/// The service type
		/// </summary>
		public Type Type { get; set; }

		/// <summary>
		/// Whether the server is and ajax web service
		/// </summary>
		public Boolean IsAjaxService { get; set; }

		/// <summary>
		/// the path to serve the service
		/// </summary>
		public String Path { get; set; }

		/// <summary>
		/// indicates whether the service onlt serves over https
		/// </summary>
		public Boolean RequireSSL { get; set; }
	}
}
