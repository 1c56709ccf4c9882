using System;
using System.IO;

namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// Reads and writes one content type; registered per MIME type in the configuration
    /// (API.Serializers).
    /// </summary>
    public interface ISerializer
    {
        void Write(IAPIContext context, object instance, Stream stream, bool applySecurity);

        object Read(IAPIContext context, Type type, Stream stream);

        object ReadDynamic(IAPIContext context, Stream stream);
    }
}
