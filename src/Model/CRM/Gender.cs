/*
 * Gender of a contact; Unknown is 0, so it is the default value.
 */
namespace CALRIBEX.TELRARA.Model.CRM
{
    public enum Gender
    {
        Unknown,
        Male,
        Female        
    }
}
