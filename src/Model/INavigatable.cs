/*
 * Anything that returns a Guid used as its navigation ID.
 */
using System;

namespace CALRIBEX.TELRARA.Model
{
    public interface INavigatable
    {
        Guid GetNavigateID();
    }
}
