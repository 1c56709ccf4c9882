using System;

using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.GIS
{
    /// <summary>
    /// Map point that keeps latitude and longitude in degrees directly rather than holding a
    /// Coordinate.
    /// </summary>
    public class Marker
    {
        public Guid? ID { get; set; }

        public Marker()
        { }

        public Marker(string label, Coordinate coordinate)
            : this(label, coordinate, false)
        { }

        public Marker(string label, Coordinate coordinate, bool isEditable)
        {
            this.IsEditable = isEditable;
            this.Label = label;
            // A null coordinate leaves both values at 0, which IsEmpty then reports as empty.
            if (coordinate != null)
            {
                this.Latitude = coordinate.Latitude;
                this.Longitude = coordinate.Longitude;
            }
        }

        public Marker(Guid id, string label, Coordinate coordinate, bool isEditable)
            : this(label, coordinate, isEditable)
        {
            this.ID = id;
        }

        public bool IsEditable { get; private set; }

        /// <summary>
        /// A marker placed exactly at 0,0 also counts as empty.
        /// </summary>
        public bool IsEmpty { get { return this.Latitude == 0 && Longitude == 0; } }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Label { get; private set; }

        public override string ToString()
        {
            return this.Label;
        }
    }
}
