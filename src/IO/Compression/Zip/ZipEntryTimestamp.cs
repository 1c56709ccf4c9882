using System;

namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Flags, so several timestamp formats can be combined, e.g. DOS|Unix gives 0x5.
    /// </summary>
    [Flags]
    public enum ZipEntryTimestamp
    {
        None        = 0,
        DOS         = 0x1,
        Windows     = 0x2,
        Unix        = 0x4,
        InfoZip1    = 0x8,
    }
}
