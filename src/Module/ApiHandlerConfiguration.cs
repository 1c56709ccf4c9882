/*
 * Plain settings holder that pairs a handler Type with a name, description and specification URL.
 */
using System;

namespace CALRIBEX.TELRARA.Module
{
	public class ApiHandlerConfiguration
	{
		public Type Type { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string SpecificationUrl { get; set; }
	}
}
