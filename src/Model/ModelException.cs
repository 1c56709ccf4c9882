using System;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// A model rule was broken. The message is meant for the user: the entity notifications pass
    /// it through unwrapped and the API always sends it.
    /// </summary>
    public class ModelException : TELRARAException
    {
        public ModelException()
            : base()
        {
        }

        public ModelException(string message)
            : base(message)
        {
        }

        public ModelException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
