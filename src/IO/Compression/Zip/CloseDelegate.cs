using System.IO;

namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Called with the entry name once its stream has been used.
    /// </summary>
    public delegate void CloseDelegate(string entryName, Stream stream);
}
