/*
 * Returns the Guid of the entity whose artwork is to be used.
 */
using System;

namespace CALRIBEX.TELRARA.Model.FileStore
{
    public interface IArtworkRedirect
    {
        Guid GetArtworkEntityID();
    }
}
