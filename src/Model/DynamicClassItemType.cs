using System;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Text is 0, so an unset value reads as Text.
    /// </summary>
    public enum DynamicClassItemType
    {
        Text = 0,
        TextBlock,
        File,
        Image,
        Boolean,
        BooleanList
    }
}
