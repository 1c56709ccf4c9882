using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Security;
using CALRIBEX.TELRARA.Model.GIS.OpenStreetMap;
using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Diagnostics;

namespace CALRIBEX.TELRARA.Model.GIS
{
    public class GISCoordinateProviderEventListener : EntityEventListener<IGISCoordinateProvider>
    {
        /// <summary>
        /// On insert, geocodes when the location is missing or at 0,0.
        /// </summary>
        protected override void OnInsert(IGISCoordinateProvider entity)
        {
            if (entity.Location == null || entity.Location.IsEmpty)
            {
                entity.UpdateMap();
            }
            base.OnInsert(entity);
        }

        /// <summary>
        /// On update, geocodes only when the location is null. An existing 0,0 location is left as
        /// it is.
        /// </summary>
        protected override void OnUpdate(IGISCoordinateProvider entity, UpdateChangeContext context)
        {
            if (entity.Location == null)
            {
                entity.UpdateMap();
            }
            base.OnUpdate(entity, context);
        }
    }
}
