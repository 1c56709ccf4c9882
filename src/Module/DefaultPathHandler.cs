/*
 * Pairs a handler Type with the IEndpointSecurer that guards it.
 */
using System;
using CALRIBEX.TELRARA.Module.Endpoint;

namespace CALRIBEX.TELRARA.Module
{
	public class DefaultPathHandler
	{
		public IEndpointSecurer Securer { get; set; }
		public Type Type { get; set; }
	}
}
