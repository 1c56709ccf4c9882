namespace CALRIBEX.TELRARA.IO.Compression.Zip.Zlib
{
    /// <summary>
    /// Result of compressing one block.
    /// </summary>
    internal enum BlockState
    {
        NeedMore = 0,         // block not completed, need more input or more output
        BlockDone,            // block flush performed
        FinishStarted,        // finish started, need only more output at next deflate
        FinishDone            // finish done, accept no more input or output
    }
}
