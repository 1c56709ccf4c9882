/*
 * Represents a point on a sphere whose only state is latitude and longitude in radians. The degree
 * properties convert to and from those radians on every read and write. Constructors and the
 * degree setters fill the two radian properties. Each distance, bearing, speed and bounding-box
 * method reads them back, partly through the degree properties. Equality and hashing both go
 * through the invariant-culture text form, so they agree with each other.
 */
using System;

using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Model.Attribute;
using System.Globalization;

namespace CALRIBEX.TELRARA.Model.GIS
{
    [NonViewable]
    public class Coordinate
    {
        /// <summary>
        /// Shared zero-radian instance that GetCenter returns for null or empty input; IsEmpty is
        /// true for it.
        /// </summary>
        public static readonly Coordinate Empty = new Coordinate(CoordinateFormat.Radiant, 0, 0);

        /// <summary>
        /// Averages the radian latitudes and longitudes separately in one pass, so the sequence is
        /// enumerated once; for example, points at 10° and 20° latitude give 15°.
        /// </summary>
        public static Coordinate GetCenter(System.Collections.Generic.IEnumerable<Coordinate> coordinates)
        {
            if (coordinates == null)
            {
                return Empty;
            }

            int count = 0;

            double latitude = 0;
            double longitude = 0;
            foreach (Coordinate c in coordinates)
            {
                latitude += c.LatitudeRadiant;
                longitude += c.LongitudeRadiant;
                count++;
            }
            // Without this check an empty sequence would reach the division with a count of zero
            // and give NaN.
            if (count == 0)
            {
                return Empty;
            }
            latitude /= count;
            longitude /= count;
            return new Coordinate(CoordinateFormat.Radiant, latitude, longitude);
        }

        public const double EARTH_RADIUS = 6371;

        public Coordinate() { }

        public Coordinate(CoordinateFormat format, double latitude, double longitude)
        {
            // A format other than Degree or Radiant matches no case and leaves both radian values
            // at zero.
            switch (format)
            {
                case CoordinateFormat.Degree:
                    this.LatitudeRadiant = Degree2Radiant(latitude);
                    this.LongitudeRadiant = Degree2Radiant(longitude);
                    break;
                case CoordinateFormat.Radiant:

                    this.LatitudeRadiant = latitude;
                    this.LongitudeRadiant = longitude;
                    break;
            }
        }

        /// <summary>
        /// Hashing the same string that Equals compares keeps equal coordinates in the same hash
        /// bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Two coordinates are equal when their invariant-culture degree strings match, so the
        /// comparison is made after the radian-to-degree conversion rather than on the stored
        /// radians.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Coordinate))
            {
                return false;
            }
            string thisString = this.ToString();
            string objString = obj.ToString();
            return thisString.Equals(objString);
        }

        public static double Degree2Radiant(double deg)
        {
            return (deg * Math.PI) / 180.0;
        }

        /// <summary>
        /// Returns the southwest and northeast corners, in degrees, of a box holding the points
        /// within distance of this one. Distance and radius must share a unit, and a negative value
        /// for either throws ArgumentException.
        /// </summary>
        public virtual System.Collections.Generic.List<Coordinate> GetBoundingCoordinates(double distance, double radius)
        {
            double latMin = Coordinate.Degree2Radiant(-90);
            double latMax = Coordinate.Degree2Radiant(90);
            double lonMin = Coordinate.Degree2Radiant(-180);
            double lonMax = Coordinate.Degree2Radiant(180);
            double curLat = Coordinate.Degree2Radiant(this.Latitude);
            double curLon = Coordinate.Degree2Radiant(this.Longitude);

            if (radius < 0d || distance < 0d)
                throw new ArgumentException();

            // angular distance in radians on a great circle
            double angularDistance = distance / radius;

            // Example: 222.4 km on radius 6371 gives about 0.0349 rad, roughly 2°, so the box
            // spans 2° of latitude on each side of this point.
            double minLat = curLat - angularDistance;
            double maxLat = curLat + angularDistance;

            double minLon, maxLon;
            // Because both comparisons are strict, a box that reaches a pole exactly takes the
            // else branch.
            if (minLat > latMin && maxLat < latMax)
            {
                // delta longitude
                double deltaLon = Math.Asin(Math.Sin(angularDistance) /
                                Math.Cos(curLat));

                // Wrapping keeps each longitude within -π..π. At 179° longitude on the equator
                // with a 2° delta, maxLon becomes 181° and wraps to -179°. minLon then ends
                // greater than maxLon, which marks a box crossing the antimeridian.
                minLon = curLon - deltaLon;
                if (minLon < lonMin)
                    minLon += 2d * Math.PI;

                maxLon = curLon + deltaLon;
                if (maxLon > lonMax)
                    maxLon -= 2d * Math.PI;
            }
            else
            {
                // a pole is within the distance
                minLat = Math.Max(minLat, latMin);
                // Clamping keeps the latitudes within ±90° when the raw box overshoots a pole.
                maxLat = Math.Min(maxLat, latMax);

                // the min and max longitudes are the entire range
                // (they will be ignored since this is a pole)
                minLon = lonMin;
                maxLon = lonMax;
            }


            // The corners go back to degrees here, and the Degree constructor converts them to
            // radians again.
            double lat1 = Radiant2Degree(minLat);
            double lon1 = Radiant2Degree(minLon);

            double lat2 = Radiant2Degree(maxLat);
            double lon2 = Radiant2Degree(maxLon);

            return new System.Collections.Generic.List<Coordinate>()
            {
                new Coordinate(CoordinateFormat.Degree, lat1, lon1),
                new Coordinate(CoordinateFormat.Degree, lat2, lon2)
            };
        }



        /// <summary>
        /// Computes the initial bearing to the given point as Atan2 of its east and north
        /// components. The result is rounded to whole degrees and shifted from -180..180 into
        /// 0..360; for example, a raw -90° becomes 270°.
        /// </summary>
        public virtual double GetDirection(Coordinate coordinate)
        {
            double lat2 = Coordinate.Degree2Radiant(coordinate.Latitude);
            double lon1 = Coordinate.Degree2Radiant(this.Longitude);
            double lon2 = Coordinate.Degree2Radiant(coordinate.Longitude);

            double dLon = lon2 - lon1;

            double y = Math.Sin(dLon) * Math.Cos(lat2);
            double x = (Math.Cos(Coordinate.Degree2Radiant(this.Latitude))
                * Math.Sin(Coordinate.Degree2Radiant(coordinate.Latitude)))
                - (Math.Sin(Coordinate.Degree2Radiant(this.Latitude))
                * (Math.Cos(Coordinate.Degree2Radiant(coordinate.Latitude)) * Math.Cos(dLon)));

            double result = Math.Round(Coordinate.Radiant2Degree(Math.Atan2(y, x)), 0);
            if (result < 0d)
            {
                result += 360d;
            }
            return result;
        }

        /// <summary>
        /// Uses the haversine formula on the stored radians, and the result is b radians of arc
        /// times EARTH_RADIUS. Math.Min keeps rounding from pushing sqrt(a) above 1, where Asin
        /// would return NaN.
        /// </summary>
        public virtual double GetDistance(Coordinate other)
        {
            double dLat = other.LatitudeRadiant - this.LatitudeRadiant;
            double dLon = other.LongitudeRadiant - this.LongitudeRadiant;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(this.LatitudeRadiant) * Math.Cos(other.LatitudeRadiant) *
                       Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            double b = 2 * Math.Asin(Math.Min(1.0, Math.Sqrt(a)));
            return EARTH_RADIUS * b;
        }

        /// <summary>
        /// The distance to the address as Nominatim finds it; 0 when it finds nothing.
        /// </summary>
        public virtual double GetDistance(string address)
        {
            Coordinate other = OpenStreetMap.Nominatim.Geocode(address);
            if (other == null)
                return 0;
            return this.GetDistance(other);
        }

        /// <summary>
        /// The inputs are used as radians without conversion, whereas GetDistanceFromDegree
        /// converts its inputs first.
        /// </summary>
        public virtual double GetDistanceFromRadiants(double lat, double lon)
        {
            Coordinate other = new Coordinate(CoordinateFormat.Radiant, lat, lon);
            return this.GetDistance(other);
        }

        public virtual double GetDistanceFromDegree(double lat, double lon)
        {
            Coordinate other = new Coordinate(CoordinateFormat.Degree, lat, lon);
            return this.GetDistance(other);
        }

        public virtual string GetDistanceString(Coordinate other)
        {
            // Rounds to two decimals before choosing a text. For example, 0.2049 becomes 0.2 and
            // counts as walking, 0.45 prints as 450 metres, and 3.14159 prints as 3.1 kilometres.
            double distance = Math.Round(this.GetDistance(other), 2);
            if (distance <= 0.2)
            {
                return Translation.DistanceWalking;
            }
            if (distance < 1)
            {
                return String.Format(Translation.DistanceInMeters, Math.Round(distance * 1000));
            }
            return String.Format(Translation.DistanceInKilometers, Math.Round(distance, 1));
        }

        /// <summary>
        /// Speed in km/h, rounded. Swapping the two times gives the same result because of
        /// Math.Abs. Math.Min clamps rounding overshoot above 1 (two equal positions), which would
        /// make Acos return NaN.
        /// </summary>
        public virtual double GetSpeed(Coordinate coordinate, DateTime CurTime, DateTime PrevTime)
        {
            TimeSpan ts = CurTime.Subtract(PrevTime);
            // Elapsed time is rounded to whole seconds before the division below.
            double secsDiff = Math.Round(ts.TotalSeconds, 0);
            double longDist = Longitude - coordinate.Longitude;
            double a = Math.Sin(Coordinate.Degree2Radiant(Latitude))
                * Math.Sin(Coordinate.Degree2Radiant(coordinate.Latitude))
                + (Math.Cos(Coordinate.Degree2Radiant(Latitude))
                * Math.Cos(Coordinate.Degree2Radiant(coordinate.Latitude))
                * Math.Cos(Coordinate.Degree2Radiant(longDist)));
            // Gives the arc between the points in degrees by the spherical law of cosines.
            double b = Radiant2Degree(Math.Acos(Math.Min(1.0, a)));
            // Example: an arc of 1° gives 69.09 statute miles and about 111.19 km, which over 3600
            // seconds rounds to 111 km/h.
            double statuteMiles = b * 60 * 1.1515;
            double kilometres = statuteMiles * 1.609344;//KM
            double kilometresPerSecond = kilometres / Math.Abs(secsDiff);
            double calcKilometerPerHour = kilometresPerSecond * 60 * 60;
            return Math.Abs(Math.Round(calcKilometerPerHour, 0));
        }

        public static double Radiant2Degree(double rad)
        {
            return (rad / Math.PI) * 180.0;
        }

        /// <summary>
        /// Prints degrees with the invariant culture, so the decimal separator cannot clash with
        /// the comma between the two values. Equals and GetHashCode both depend on this text.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0},{1}", this.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture), this.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// True only when both stored values are exactly zero, as they are for Empty.
        /// </summary>
        [DeniedPermissions(AuthorizationLevel.FullControl)]
        public virtual bool IsEmpty { get { return this.Latitude == 0 && Longitude == 0; } }

        /// <summary>
        /// Degree view that is recomputed from the stored radians on every read; setting it stores
        /// the converted radians.
        /// </summary>
        public virtual double Latitude
        {
            get
            {
                return Coordinate.Radiant2Degree(this.LatitudeRadiant);
            }
            set
            {
                this.LatitudeRadiant = Coordinate.Degree2Radiant(value);
            }
        }

        public virtual double Longitude
        {
            get
            {
                return Coordinate.Radiant2Degree(this.LongitudeRadiant);
            }
            set
            {
                this.LongitudeRadiant = Coordinate.Degree2Radiant(value);
            }
        }

        /// <summary>
        /// Persisted under the name Latitude although the value held is in radians. The setter is
        /// protected, so outside code changes the value through the degree property or a
        /// constructor.
        /// </summary>
        [PersistedProperty(Name = "Latitude", Length = 24)]
        [DeniedPermissions(AuthorizationLevel.FullControl)]
        public virtual double LatitudeRadiant { get; protected set; }

        [PersistedProperty(Name = "Longitude", Length = 24)]
        [DeniedPermissions(AuthorizationLevel.FullControl)]
        public virtual double LongitudeRadiant { get; protected set; }
    }
}
