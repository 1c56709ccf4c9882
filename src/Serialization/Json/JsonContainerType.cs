/*
 * Kind of JSON container: None (0), Object, Array or Constructor.
 */
namespace CALRIBEX.TELRARA.Serialization.Json
{
    internal enum JsonContainerType
    {
        None = 0,
        Object = 1,
        Array = 2,
        Constructor = 3
    }
}
