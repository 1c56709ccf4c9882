using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.GIS
{
    public static class CoordinateCollectionExtensions
    {
        /// <summary>
        /// Sums the great-circle distances between consecutive coordinates, in kilometres, in
        /// enumeration order. Null, empty or single-point input yields 0.
        /// </summary>
        public static double GetDistance(this IEnumerable<Coordinate> sender)
        {
            double result = 0;
            if (sender != null)
            {
                Coordinate prev = null;
                foreach (Coordinate c in sender)
                {
                    if (prev != null)
                    {
                        double distance = prev.GetDistance(c);
                        result += distance;
                    }
                    prev = c;
                }
            }
            return result;
        }

        /// <summary>
        /// Same as Coordinate.GetCenter, so null or empty input returns Coordinate.Empty.
        /// </summary>
        public static Coordinate GetCenter(this IEnumerable<Coordinate> sender)
        {
            return Coordinate.GetCenter(sender);
        }
    }
}
