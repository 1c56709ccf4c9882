/*
 * Stage of a project offer; Draft is 0 and the default.
 */
namespace CALRIBEX.TELRARA.Model.ProjectManagement
{
    public enum ProjectOfferState
    {
        Draft,
        Offered,
        Approved,
        Declined
    }
}
