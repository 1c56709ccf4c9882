/*
 * Kind of a poll property; Unsupported is 0 and the default.
 */
namespace CALRIBEX.TELRARA.Model.Poll
{
    public enum PropertyType
    {
        Unsupported,
        Boolean,
        Relation,
        List
    }
}
