/*
 * Wraps two Nominatim endpoints: search turns free text into a Coordinate, and reverse turns a
 * Coordinate into a street address. Each call builds a URL from BaseUrl and sends a blocking GET
 * with gzip decompression. It reads the whole body and deserializes it with Json.NET into internal
 * response classes whose lowercase property names match the JSON keys. ReverseGeoCodeAddress then
 * carries the reverse result under readable names.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Globalization;
using CALRIBEX.TELRARA.Diagnostics;

namespace CALRIBEX.TELRARA.Model.GIS.OpenStreetMap
{
    /// <summary>
    /// Any field stays null when the service reply has no matching key.
    /// </summary>
    public class ReverseGeoCodeAddress
    {
        public ReverseGeoCodeAddress() { }
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
    }

    /// <summary>
    /// Only the address object of the reverse reply is read, and Json.NET skips the other keys by
    /// default.
    /// </summary>
    internal class ReverseGeocodeResponse
    {
        public ReverseGeocodeResponseAddress address { get; set; }
    }

    internal class ReverseGeocodeResponseAddress
    {
        public string house_number { get; set; }
        public string road { get; set; }
        public string city { get; set; }
        public string postcode { get; set; }
        public string country { get; set; }
    }

    /// <summary>
    /// One element of the search reply array. With limit=1 at most the first element is used.
    /// </summary>
    internal class GeocodeResponse
    {
        public double lat { get; set; }
        public double lon { get; set; }
    }

    /// <summary>
    /// Blocking HTTP calls to the public Nominatim service. Any network or parse error is logged
    /// and returns null.
    /// </summary>
    public class Nominatim
    {
        /// <summary>
        /// The configured service address, else the public service.
        /// </summary>
        static string BaseUrl
        {
            get
            {
                // The checks short-circuit left to right, so a missing configuration or Nominatim
                // section falls back without throwing. The configuration is read again on every
                // access.
                if (Application.Configuration != null && Application.Configuration.Nominatim != null && !String.IsNullOrEmpty(Application.Configuration.Nominatim.Url))
                    return Application.Configuration.Nominatim.Url;
                // The paths are appended directly after this base, for example base +
                // "search/...", so a configured URL must also end with '/'.
                return "https://nominatim.openstreetmap.org/";
            }
        }

        public static Coordinate Geocode(string address)
        {
            Coordinate result = null;
            try
            {
                // The address is escaped into the path, and null becomes an empty string. With
                // limit=1, only the best match is used.
                string url = String.Format("{0}search/{1}?format=json&limit=1", BaseUrl, Uri.EscapeDataString(address ?? String.Empty));
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.AutomaticDecompression = DecompressionMethods.GZip;
                // The service rejects requests without a user agent.
                request.UserAgent = "Other";
                // GetResponse throws WebException for error status codes, so those end in the
                // catch below as well.
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    using (System.IO.Stream stream = response.GetResponseStream())
                    {
                        // The nested usings dispose reader, stream and response in turn, even when
                        // deserialization throws.
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            string responseText = sr.ReadToEnd();
                            // A literal null body deserializes to null, and data.Count then
                            // throws, so the caller gets null as with any other error.
                            List<GeocodeResponse> data = JsonConvert.DeserializeObject<List<GeocodeResponse>>(responseText);

                            // An empty array means no match, and result stays null.
                            if (data.Count > 0)
                            {
                                var dataItem = data.First();
                                // The service gives degrees and the constructor stores radians.
                                // For example, lat 52 becomes about 0.9076 rad.
                                result = new Coordinate(CoordinateFormat.Degree, dataItem.lat, dataItem.lon);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Callers shown here treat null as no result: GetDistance(string) returns 0 and
                // UpdateMap leaves Location unchanged.
                Logging.TraceError(typeof(Nominatim), exc);
                return null;
            }
            return result;
        }

        /// <summary>
        /// A null location, or a response without an address, throws inside the try, so the caller
        /// gets null.
        /// </summary>
        public static ReverseGeoCodeAddress GetAddress(Coordinate location)
        {
            try
            {
                // Invariant culture keeps '.' in the numbers. zoom=18 asks for building-level
                // detail.
                string url = String.Format("{0}reverse?format=json&lat={1}&lon={2}&zoom=18&addressdetails=1", BaseUrl, location.Latitude.ToString(CultureInfo.InvariantCulture), location.Longitude.ToString(CultureInfo.InvariantCulture));
                // Same request setup as Geocode: gzip decompression and a user agent, which the
                // service needs.
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.AutomaticDecompression = DecompressionMethods.GZip;
                request.UserAgent = "Other";
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    using (System.IO.Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            string responseText = sr.ReadToEnd();
                            var response_data = JsonConvert.DeserializeObject<ReverseGeocodeResponse>(responseText);
                            if (response_data != null)
                            {
                                // Maps the service keys onto the public class: road becomes
                                // Street, postcode becomes PostalCode and house_number becomes
                                // HouseNumber.
                                return new ReverseGeoCodeAddress
                                {
                                    City = response_data.address.city,
                                    Country = response_data.address.country,
                                    HouseNumber = response_data.address.house_number,
                                    PostalCode = response_data.address.postcode,
                                    Street = response_data.address.road
                                };
                            }
                            else
                            {
                                // Reached when the body is the JSON literal null.
                                return null;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Logging.TraceError(typeof(Nominatim), exc);
                return null;
            }
        }
    }
}
