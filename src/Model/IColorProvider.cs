using System.Drawing;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Supplies a display color.
    /// </summary>
    public interface IColorProvider
    {
        Color GetColor();
    }
}
