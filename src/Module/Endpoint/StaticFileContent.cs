using System;
using System.Reflection;
using CALRIBEX.TELRARA.API;

namespace CALRIBEX.TELRARA.Module.Endpoint
{
    /// <summary>
    /// Content served from a file at VirtualPath.
    /// </summary>
    public class StaticFileContent
    {
        public String VirtualPath { get; set; }
    }

    /// <summary>
    /// Represents content that resides in an embedded resource
    /// </summary>
    public class EmbeddedContent
    {
        /// <summary>
        /// Assembly holds the resource. EmbeddedPath locates it there, and VirtualPath is the path
        /// it is requested by.
        /// </summary>
        public Assembly Assembly { get; set; }
        public String VirtualPath { get; set; }
        public String EmbeddedPath { get; set; }
    }
}
