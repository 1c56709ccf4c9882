/*
 * Looks up an entity's location text through Nominatim and writes the coordinate found back onto
 * the entity. UpdateMap asks the entity for its location string and logs and swallows any error
 * raised while building it. It queries the service only when that text is non-empty.
 */
using System;

using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.GIS.OpenStreetMap;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.GIS
{
    [VirtualEntity]
    public static class GISCoordinateProviderExtensions
    {
        [VirtualModelMethod(InvokedMessage = "Locatie is bijgewerkt.")]
        [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](8,26)")]
        public static void UpdateMap(this IGISCoordinateProvider entity)
        {
            // A null entity is treated as nothing to update instead of raising an exception.
            if (entity == null)
            {
                return;
            }
            string query = null;
            try
            {
                query = entity.GetGISLocationString();
            }
            catch (Exception exc)
            {
                Logging.TraceError(entity.GetType(), TraceMessage.CannotResolveCoordinatesBecauseOfError, entity.GetType().FullName, exc.Message);
                // Niet opstoppen
            }
            // A null query, whether from a caught error or from the entity itself, skips the
            // network call.
            if (!String.IsNullOrEmpty(query))
            {
                Coordinate geocodedCoordinate = Nominatim.Geocode(query);
                // This compares references, so only the shared Empty instance is excluded, not
                // every 0,0 result.
                if (geocodedCoordinate != null && geocodedCoordinate != Coordinate.Empty)
                {
                    // Location is only overwritten on a successful lookup, so a failed or empty
                    // search keeps the previous location.
                    entity.Location = geocodedCoordinate;
                }
            }
        }
    }
}
