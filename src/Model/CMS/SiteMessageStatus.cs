/*
 * State of a site message; New is 0, so it is the default value.
 */
namespace CALRIBEX.TELRARA.Model.CMS
{
    public enum SiteMessageStatus
    {
        New,        
        Replied
    }
}
