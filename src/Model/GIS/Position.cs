using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.GIS
{
    /// <summary>
    /// A labelled coordinate. GetLocation returns this same instance, so changing the returned
    /// Coordinate changes this Position.
    /// </summary>
    [NonViewable]
    public class Position : Coordinate, IReadonlyGISCoordinateProvider, IGISObject
    {
        [PersistedState]
        public virtual string Label { get; set; }

        public Position() { }

        public Position(string label, CoordinateFormat format, double latitude, double longitude)
            : base(format, latitude, longitude)
        {
            this.Label = label;
        }

        /// <summary>
        /// Returns null while no label has been set.
        /// </summary>
        public override string ToString()
        {
            return this.Label;
        }

        public virtual Coordinate GetLocation()
        {
            return this;
        }
    }
}
