/*
 * Unit of a coordinate value: Degree, which is 0 and the default, or Radiant.
 */
namespace CALRIBEX.TELRARA.Model.GIS
{
    public enum CoordinateFormat
    {
        Degree,
        Radiant
    }
}
