/*
 * A GIS object that yields its points as a sequence of Marker items.
 */
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.GIS
{
    public interface IGISPOISProvider : IGISObject
    {
        IEnumerable<Marker> GetPOIS();
    }
}
