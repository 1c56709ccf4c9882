/*
 * Name and title pair describing an endpoint, both set through the constructor.
 */
using System;

namespace CALRIBEX.TELRARA.Module.Endpoint
{
	public class EndpointInformation
	{
		public EndpointInformation(String name, String title)
		{
			Name = name;
			Title = title;
		}

		public String Name { get; set; }
		public String Title { get; set; }
	}
}
