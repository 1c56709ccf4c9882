/*
 * Extends IGISPathProvider so that the path can be replaced by new waypoints and its GISPathType
 * can be read.
 */
using CALRIBEX.TELRARA.Model.Attribute;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.GIS
{
    public interface IGISUpdatablePathProvider : IGISPathProvider, IGISObject, IEntity, INavigatable
    {
        void SetPath(IEnumerable<Coordinate> waypoints);        
        GISPathType GetPathType();
    }
}
