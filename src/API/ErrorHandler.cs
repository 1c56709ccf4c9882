using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.API.Serializer;
using CALRIBEX.TELRARA.API.Response;

namespace CALRIBEX.TELRARA.API
{
	public class ErrorHandler : IErrorHander
	{
		public static readonly IErrorHander Default = new ErrorHandler ();

		/// <summary>
		/// Maps an exception type to an API status. Order matters: the first matching type wins.
		/// </summary>
		private APIStatus GetStatus (Exception ex)
		{
            string message = null;
            string stacktrace = null;
            // Message and stack trace are only exposed when the configuration allows it.
            if (Application.Configuration.API.SendErrorDetailsInMessageBody) {
                message = ex.Message;
                stacktrace = ex.StackTrace;
            }
			if (ex is NotImplementedException) {
				return new APIStatus (StatusCode.NOT_IMPLEMENTED, message, stacktrace);
			} else if (ex is Mapping.PathNotFoundException) {
				return new APIStatus (StatusCode.PATH_NOT_FOUND, message, stacktrace);
			} else if (ex is Security.NotAuthenticatedException) {
				return new APIStatus (StatusCode.NOT_AUTHENTICATED, message, stacktrace);
			} else if (ex is Security.NotAuthorizedException) {
				return new APIStatus (StatusCode.NOT_AUTHORIZED, message, stacktrace);
			} else if (ex is APIException) {
				APIException apiEx = ex as APIException;
				// APIException and ModelException always send their message, whatever the
				// configuration says.
				return new APIStatus (apiEx.StatusCode, apiEx.Message, stacktrace);
			} else if (ex is ValidationErrorsException) {
				ValidationErrorsException validationEx = ex as ValidationErrorsException;
				// Validation failures send the validation result instead of message and stack
				// trace.
				return new ValidationStatus (StatusCode.INVALID_STATE, validationEx.Result);
			} else if (ex is ModelException) {
				return new APIStatus (StatusCode.SERVER_ERROR, ex.Message, stacktrace);
			} else if (ex is QueryException) {
				return new APIStatus (StatusCode.INVALID_REQUEST, message, stacktrace);
			} else if (ex is ObjectNotFoundException) {
				return new APIStatus (StatusCode.PATH_NOT_FOUND, message, stacktrace);
			} else if (ex is SerializationException) {
				return new APIStatus (StatusCode.INVALID_REQUEST, message, stacktrace);
			} else {
				return new APIStatus (StatusCode.SERVER_ERROR, message, stacktrace);
			}
		}

		/// <summary>
		/// Sets the response status and also writes it as the response body.
		/// </summary>
		public void ProcessError (IAPIContext context, System.Exception ex)
		{

			context.Response.Status = this.GetStatus (ex);

            context.Response.WriteObject(context.Response.Status);
		}
	}
}
