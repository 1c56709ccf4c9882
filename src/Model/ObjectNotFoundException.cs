using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// No stored entity has the requested id.
    /// </summary>
    public class ObjectNotFoundException : TELRARAException
    {
        public ObjectNotFoundException(object identifier)
            : base(string.Format(ExceptionMessage.ObjectNotFound, identifier))
        {
        }
    }
}
