/*
 * Mode of travel for a GIS path; Driving is 0 and the default.
 */
namespace CALRIBEX.TELRARA.Model.GIS
{
    public enum GISPathType
    {
        Driving,
        Bicycling,
        Transit,
        Walking
    }
}
