namespace CALRIBEX.TELRARA.Model.GIS
{
    /// <summary>
    /// Marks anything that can be shown on a map: coordinate, path, area and POI providers.
    /// </summary>
    public interface IGISObject
    {
    }
}
