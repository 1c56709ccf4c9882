using System;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// A query on the model could not be built or run; the API answers it as an invalid request.
    /// </summary>
    public class QueryException : TELRARAException
    {
        public QueryException(string message)
            : base(message)
        {
        }

        public QueryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
