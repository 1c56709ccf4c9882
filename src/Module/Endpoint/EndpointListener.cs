/*
 * Binds an endpoint handler and its securer to the URL prefixes, extensions and content types it
 * answers. The Add methods return the listener itself so calls can be chained while building it.
 * GetPath asks the ListenPath objects which one covers an incoming relative path and hands parsing
 * to that ListenPath.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

#endregion

namespace CALRIBEX.TELRARA.Module.Endpoint
{
    public class EndpointListener : IEndpointListener
    {
        /// <summary>
        /// Creating the three lists here means the Add methods and GetPath never meet a null list;
        /// the three-argument constructor chains to this one for the same reason.
        /// </summary>
        public EndpointListener()
        {
            Extensions = new List<String>();
            ContentTypes = new List<String>();
            ListenPaths = new List<ListenPath>();
        }

		public override String ToString()
		{
			return ListenPaths.ToString();
		}

        public EndpointListener(IEndpoint handler, IEndpointSecurer securer, Boolean serveDerivedPaths)
			: this()
        {
            Securer = securer;
            Handler = handler;
	        ServeDerivedPaths = serveDerivedPaths;
        }

		public Boolean ServeDerivedPaths { get; set; }
        public IEndpoint Handler { get; private set; }
		public IEndpointSecurer Securer { get; private set; }
		public List<ListenPath> ListenPaths { get; set; }
        public List<String> Extensions { get; private set; }
        public List<String> ContentTypes { get; private set; }

        public EndpointListener AddExtension(string extension)
        {
            Extensions.Add(extension);
            return this;
        }

        public EndpointListener AddContentType(string contentType)
        {
            ContentTypes.Add(contentType);
            return this;
        }

        public EndpointListener AddPath(string path)
        {
            ListenPaths.Add(new ListenPath(path));
            return this;
        }

        /// <summary>
        /// The first listen path, in insertion order, whose Path is a case-insensitive prefix wins,
        /// so "API/5" matches a path "api". The test is a plain string prefix, so "apiv2/x" would
        /// also match "api". Returns null when nothing matches.
        /// </summary>
        public PathConfiguration GetPath(String relativePath)
        {
            var item =
                ListenPaths.Where(i => relativePath.StartsWith(i.Path, StringComparison.InvariantCultureIgnoreCase))
                           .FirstOrDefault();

            if(item != null)
            {
                return item.GetPath(relativePath);
            }

            return null;
        }
    }
}
