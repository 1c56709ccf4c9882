/*
 * Tests geocoding, reverse geocoding and coordinate maths of the GIS model against a local Python
 * Nominatim server. The constructor makes sure the shared application is started, launches the
 * script on a free port and points the Nominatim configuration at it. Dispose kills the process
 * and clears that configuration again. The bearing and speed test needs no server but still gets
 * one from the constructor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Model.GIS;
using CALRIBEX.TELRARA.Model.GIS.OpenStreetMap;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// Geocoding through the Nominatim stand-in (stubs/nominatim.py), started on a free port.
    /// </summary>
    [Collection("Application")]
    public class GisTests : IDisposable
    {
        private readonly Process _stub;

        public GisTests()
        {
            TestApplication.EnsureStarted();
            _stub = StartNominatim();
        }

        /// <summary>
        /// Starts the stand-in on a free port and points the application's configuration at it.
        /// </summary>
        internal static Process StartNominatim()
        {
            // Port 0 lets the system choose a free port; the listener stops at once so the script
            // can bind the same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the build directory until a directory holds stubs/nominatim.py.
            while (!File.Exists(System.IO.Path.Combine(dir, "stubs", "nominatim.py")))
                dir = Directory.GetParent(dir).FullName;
            var stub = Process.Start(new ProcessStartInfo("python3", String.Format("\"{0}\" {1}", System.IO.Path.Combine(dir, "stubs", "nominatim.py"), port)) { UseShellExecute = false });
            string url = String.Format("http://127.0.0.1:{0}/", port);
            Application.Configuration.Nominatim = new NominatimConfiguration { Url = url };

            // Polls up to 50 times, 100 ms apart (about five seconds), until the script answers; a
            // refused connection comes as a WebException, and after the last try it returns
            // anyway.
            for (int i = 0; i < 50; i++)
            {
                try { using (new WebClient().OpenRead(url + "search/x?format=json")) { } break; }
                catch (WebException) { System.Threading.Thread.Sleep(100); }
            }
            return stub;
        }

        public void Dispose()
        {
            _stub.Kill();
            Application.Configuration.Nominatim = null;
        }

        [Fact]
        public void AnAddressIsGeocodedAndItsDistanceMeasured()
        {
            Coordinate dam = Nominatim.Geocode("Dam 1, 1012 JS, Amsterdam, Nederland");

            // Compared to three decimal places.
            Assert.Equal(52.3731, dam.Latitude, 3);
            Assert.Equal(4.8925, dam.Longitude, 3);
            Assert.Null(Nominatim.Geocode("Nowhere 99, Atlantis"));
            // Dam (Amsterdam) to the Domplein (Utrecht) is some 35 km as the crow flies.
            Assert.InRange(dam.GetDistance("Domplein 29, Utrecht"), 34, 36);
        }

        [Fact]
        public void ACoordinateIsReverseGeocodedToTheNearestAddress()
        {
            var address = Nominatim.GetAddress(new Coordinate(CoordinateFormat.Degree, 52.0906, 5.1215));

            Assert.Equal("Domplein", address.Street);
            Assert.Equal("29", address.HouseNumber);
            Assert.Equal("Utrecht", address.City);
            Assert.Equal("Nederland", address.Country);
            Assert.Null(Nominatim.GetAddress(new Coordinate(CoordinateFormat.Degree, 0.5, 0.5)));
        }

        [Fact]
        public void ABearingIsMeasuredClockwiseFromNorthAndADeviceStandingStillHasNoSpeed()
        {
            var dam = new Coordinate(CoordinateFormat.Degree, 52, 4);

            // Bearings are clockwise from north: due east gives 90, due west 270.
            Assert.Equal(90, dam.GetDirection(new Coordinate(CoordinateFormat.Degree, 52, 5)));
            Assert.Equal(270, dam.GetDirection(new Coordinate(CoordinateFormat.Degree, 52, 3)));

            var now = new DateTime(2026, 12, 17, 12, 0, 0);
            var position = new Coordinate(CoordinateFormat.Degree, 12, 4.9);
            // The same position a minute apart covers no distance, so the speed is 0.
            Assert.Equal(0, position.GetSpeed(new Coordinate(CoordinateFormat.Degree, 12, 4.9), now, now.AddMinutes(-1)));
        }
    }
}
