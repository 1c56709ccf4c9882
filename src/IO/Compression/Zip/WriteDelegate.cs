using System.IO;

namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Writes an entry's content into the supplied stream.
    /// </summary>
    public delegate void WriteDelegate(string entryName, Stream stream);
}
