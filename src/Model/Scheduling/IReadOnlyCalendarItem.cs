namespace CALRIBEX.TELRARA.Model.Scheduling
{
    /// <summary>
    /// Something shown in a calendar without being edited there; the derived contracts give its
    /// dates.
    /// </summary>
    public interface IReadOnlyCalendarItem
    {
    }
}
