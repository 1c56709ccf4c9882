using System;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA
{
    public partial class ContentPointer
    {
        partial void LoadEntity(Guid id, ref object entity)
        {
            entity = EntityStore.Load(id);
        }
    }
}
