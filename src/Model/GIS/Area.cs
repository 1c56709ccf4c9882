using System;
using System.Collections.Generic;

using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.GIS
{
    /// <summary>
    /// A named, coloured area whose outline is the ordered list of coordinates in Bounds.
    /// </summary>
    public class Area
    {
        public string Color { get; set; }

        public Guid? ID { get; set; }

        public string Label { get; set; }

        public bool IsEditable { get; set; }

        public List<Coordinate> Bounds { get; set; }

    }
}
