namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// NONE means a single criterion with no joining operator.
    /// </summary>
    internal enum LogicalConjunction
    {
        NONE,
        AND,
        OR,
        XOR
    }
}
