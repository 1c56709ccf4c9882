using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Security.Client;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.API.Response;
using CALRIBEX.TELRARA.API.Serializer;
using CALRIBEX.TELRARA.API.Handler;
using CALRIBEX.TELRARA.API.Request;

namespace CALRIBEX.TELRARA.API {
	/// <summary>
	/// Handler for entities that can only be read. It serves T and subclasses of T, answers only
	/// GET, and maps each item to TResponse.
	/// </summary>
	public abstract class ReadOnlyEntityAPIHandler<T, TResponse> : CALRIBEX.TELRARA.API.Handler.EntityAPIHandler {
		/// <summary>
		/// Returning null leaves the item out of query results.
		/// </summary>
		protected abstract TResponse GetItem (IAPIContext context, T item);

		public sealed override System.Type GetCommunicationType (System.Type t)
		{
			return typeof(TResponse);
		}
		
		public sealed override APIMethod GetMaxSupportedMethods ()
		{
			return APIMethod.Get;
		}

		public sealed override APIMethod GetSupportedMethods (Security.Client.Client client, IContentPointer pointer)
		{
			return APIMethod.Get;
		}

        public override bool IsServed(System.Type t) {
            return MemberInfoExtensionHelper.Inherits<T>(t);
        }

		/**
       * Handler for HTTP Get requests. Returns a query of items corresponding to the pointer. Please be
       * aware that tis is a (implicit) query - the result is not part of the model. You can subclass
       * this method of the ASP handler to modify the query.
       */
		virtual protected void ProcessQuery (IAPIContext context, IEnumerable<T> query)
		{
			// The query is enumerated here, so the data is fetched at this point.
			List<TResponse> items = new List<TResponse> ();
			foreach (T t in query) {
				TResponse item = GetItem (context, t);
				if (item != null) {
					items.Add (item);
				}
			}

            context.Response.WriteObject(items);
		}

		/**
       * Handler for HTTP Get requests. Returns the item corresponding to the pointer. Please be
       * aware that this is a (implicit) query - the result is not part of the model. You can subclass
       * this method of the ASP handler to modify the query.
       */
		virtual protected void ProcessSelect (IAPIContext context, T query)
		{
			TResponse item = this.GetItem (context, query);

            context.Response.WriteObject(item);
		}
		
		/**
       * The default handler - normally invoked via HTTP OPTION. Override this method to modify your result.
       */
		virtual protected void ProcessDefault (IAPIContext context)
		{
			throw new System.NotImplementedException ();
		}

		/// <summary>
		/// An empty path goes to ProcessDefault. A collection pointer runs a query, and any other
		/// pointer loads a single object.
		/// </summary>
		protected sealed override void ProcessRequestInternal (IAPIContext context)
		{
			// if this is the default request
			if (string.IsNullOrEmpty (context.Request.RequestPath)) {
				ProcessDefault (context);
			} else {
				// Fails here if the client lacks select permission on the path.
				IContentPointer pointer = ModelStore.GetPointer (context.Request.RequestPath, AuthorizationLevel.Select);
				if (pointer.IsCollectionPointer) {
                    QuerySettings query = context.Request.GetQuery();
					IQueryable data = null;
					try {
						data = ModelStore.GetQuery (context.Request.RequestPath, query);
					} catch (QueryException ex) {
						// Query errors become INVALID_REQUEST instead of a server error.
						throw new APIException(context, StatusCode.INVALID_REQUEST, ex.Message, ex);
					}
					// The query must yield elements of type T, otherwise this cast fails.
					ProcessQuery (context, (IEnumerable<T>) data);

					// The total count costs an extra query, so it is only computed when paging was
					// requested.
					if (query.StartIndex > 0 || query.Amount > 0) {
						int countTotal = ModelStore.GetCount (context.Request.RequestPath, query);
                        context.Response.SetPagingInformation(query, countTotal);
					}
				} else {
					T instance = (T) pointer.GetWorkingObject (); 
					
					ProcessSelect (context, instance);

					
				}
			}
		}
	}
}
