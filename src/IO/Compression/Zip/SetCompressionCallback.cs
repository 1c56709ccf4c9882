using Ionic.Zlib;

namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Lets the level be chosen per file from its local and archive names.
    /// </summary>
    public delegate CompressionLevel SetCompressionCallback(string localFileName, string fileNameInArchive);
}
