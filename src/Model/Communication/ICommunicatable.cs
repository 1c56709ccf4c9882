/*
 * Returns the communication methods an object offers, as a sequence.
 */
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.Communication
{
    public interface ICommunicatable
    {
        IEnumerable<CommunicationMethod> GetCommunicationMethods();        
    }
}
