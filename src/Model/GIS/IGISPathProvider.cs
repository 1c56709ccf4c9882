/*
 * A navigable GIS entity whose path is given as a sequence of coordinates.
 */
using CALRIBEX.TELRARA.Model.Attribute;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.GIS
{
    public interface IGISPathProvider : IGISObject, IEntity, INavigatable
    {
        IEnumerable<Coordinate> GetPath();        
    }
}
