/*
 * Requested JSON read: a plain Read at 0, or a typed read that runs from Int32 through
 * DateTimeOffset.
 */
namespace CALRIBEX.TELRARA.Serialization.Json
{
    internal enum ReadType
    {
        Read = 0,
        ReadAsInt32 = 1,
        ReadAsBytes = 2,
        ReadAsString = 3,
        ReadAsDecimal = 4,
        ReadAsDateTime = 5,
        ReadAsDateTimeOffset = 6
    }
}
