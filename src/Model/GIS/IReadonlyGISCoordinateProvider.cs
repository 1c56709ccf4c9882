/*
 * A GIS object whose location can be read but, unlike IGISCoordinateProvider, not set.
 */
namespace CALRIBEX.TELRARA.Model.GIS
{
    public interface IReadonlyGISCoordinateProvider : IGISObject
    {
        Coordinate GetLocation();        
    }
}
