using System;
using System.Xml.Serialization;
using CALRIBEX.TELRARA.Config;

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
		[XmlIgnore]
		public Type Type { get; set; }

		[XmlAttribute("type")]
		public String TypeName
		{
			get { return Type == null ? null : Type.AssemblyQualifiedName; }
			set { Type = ApplicationConfiguration.GetType(value); }
		}

		/// <summary>
		/// Whether the server is and ajax web service
		/// </summary>
		[XmlAttribute("ajax")]
		public Boolean IsAjaxService { get; set; }

		/// <summary>
		/// the path to serve the service
		/// </summary>
		[XmlAttribute("path")]
		public String Path { get; set; }

		/// <summary>
		/// indicates whether the service onlt serves over https
		/// </summary>
		[XmlAttribute("requireSSL")]
		public Boolean RequireSSL { get; set; }
	}
}
