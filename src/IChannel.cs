using System;

namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// A per-user outgoing connection; Send pushes an object to that user.
    /// </summary>
    public interface IChannel
    {
        Guid UserID { get; }
        void Send(object instance);
        void Close();
    }
}
