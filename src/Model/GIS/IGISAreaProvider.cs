/*
 * A GIS object whose area is given as a sequence of boundary coordinates.
 */
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.GIS
{
    public interface IGISAreaProvider : IGISObject
    {
        IEnumerable<Coordinate> GetBounds();
    }
}
