using CALRIBEX.TELRARA.API.Serializer;
using CALRIBEX.TELRARA.API.Handler;
using CALRIBEX.TELRARA.API.Response;

namespace CALRIBEX.TELRARA.API
{
	/// <summary>
	/// Error handler that rethrows the exception, leaving status and response to the hosting
	/// pipeline.
	/// </summary>
	public class HttpErrorHandler : IErrorHander
	{
		/// <summary>
		/// Shared stateless instance.
		/// </summary>
		public static readonly IErrorHander Default = new HttpErrorHandler ();

		public void ProcessError (IAPIContext context, System.Exception ex)
		{
			throw ex;
		}
	}
}
