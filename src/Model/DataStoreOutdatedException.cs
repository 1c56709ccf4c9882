using System;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// The store's schema does not match the model (a table is missing or already exists).
    /// </summary>
    public class DataStoreOutdatedException : TELRARAException
    {
        public DataStoreOutdatedException(SqlExceptionTypes reason, Exception innerException)
            : base(ExceptionMessage.DataStoreOutdatedException, innerException)
        {
            Reason = reason;
        }

        public SqlExceptionTypes Reason { get; private set; }
    }
}
