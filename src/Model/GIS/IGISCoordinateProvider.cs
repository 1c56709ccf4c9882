/*
 * A GIS object with one readable and settable Location, marked as persisted state, plus a string
 * form of that location.
 */
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.GIS
{
    [ModelContextImport()]
    public interface IGISCoordinateProvider : IGISObject
    {
        [PersistedState()]
        Coordinate Location { get; set; }

        string GetGISLocationString();        
    }
}
