namespace CALRIBEX.TELRARA.Model.Planning
{
    /// <summary>
    /// Marks the availability data kept for a plannable entity.
    /// </summary>
    public interface IPlanData
    {
    }
}
