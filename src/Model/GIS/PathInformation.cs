using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Model.Attribute;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.GIS
{
    /// <summary>
    /// Two coordinate sequences. Nothing sets them on construction, so both start null.
    /// </summary>
    public class PathInformation
    {
        public IEnumerable<Coordinate> Path { get; set; }

        public IEnumerable<Coordinate> Waypoints { get; set; }
    }
}
