namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// Thrown by every EntityRestApi operation a subclass does not override.
    /// </summary>
    public class APIMethodNotAllowedException : APIException
    {
        public APIMethodNotAllowedException(IAPIContext context)
            : base(context, StatusCode.METHOD_NOT_ALLOWED)
        {
        }
    }
}
