using System;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// The store refused the operation because a related entity still refers to, or is missing
    /// for, the entity.
    /// </summary>
    public class ForeignKeyContraintException : TELRARAException
    {
        public ForeignKeyContraintException(Exception innerException)
            : base(ExceptionMessage.ForeignKeyContraintException, innerException)
        {
        }
    }
}
