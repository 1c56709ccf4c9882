namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Supplies a display icon.
    /// </summary>
    public interface IIconProvider
    {
        Icon GetIcon();
    }
}
