using CALRIBEX.TELRARA.API.Request;
using CALRIBEX.TELRARA.API.Handler;

namespace CALRIBEX.TELRARA.API {
	/// <summary>
	/// Binds a format name to the handler that processes entity stores in that format.
	/// </summary>
	public class EntityStoreFormat {
		public EntityStoreFormat (string name, IEntityStoreFormatHandler handler)
		{
			Name = name;
			Handler = handler;
		}

		public string Name { get; set; }

		public IEntityStoreFormatHandler Handler { get; set; }
		
	}
}
