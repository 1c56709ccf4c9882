#region

using System;
using System.IO;

#endregion

namespace CALRIBEX.TELRARA.Module.Endpoint
{
	/// <summary>
	/// A class that is responsible for providing an horizontal layer that provides access content (online/offline).
	/// </summary>
	public abstract class ResourceProvider
	{
		public abstract Boolean FileExists(String virtualPath);
		public abstract Stream GetFile(String virtualPath);

        /// <summary>
        /// Returns null by default, meaning no modification date is known. Override to supply one.
        /// </summary>
        public virtual DateTime? GetLastModifiedDate(String virtualPath)
        {
            return null;
        }
        }
}
