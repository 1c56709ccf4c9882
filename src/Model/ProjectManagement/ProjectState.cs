/*
 * Stage of a project; NotStated is 0 and the default.
 */
using CALRIBEX.TELRARA.Model.Tagging;

namespace CALRIBEX.TELRARA.Model.ProjectManagement
{
    public enum ProjectState
    {
        NotStated,
        Started,
        Resolved,
        Closed
    }
}
