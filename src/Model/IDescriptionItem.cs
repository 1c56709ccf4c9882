using System;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Supplies a text description.
    /// </summary>
    public interface IDescriptionItem
    {
        String GetDescription();
    }
}
