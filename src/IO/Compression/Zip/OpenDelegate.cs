using System.IO;

namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Returns the stream to read an entry's data from.
    /// </summary>
    public delegate Stream OpenDelegate(string entryName);
}
