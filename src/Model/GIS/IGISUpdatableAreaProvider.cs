/*
 * Extends IGISAreaProvider with a setter, so the bounds that GetBounds returns can be replaced.
 */
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.GIS
{
    public interface IGISUpdatableAreaProvider : IGISAreaProvider, IGISObject
    {
        void SetBounds(IEnumerable<Coordinate> values);
    }
}
