/*
 * Unit for x-axis intervals, from a plain Number through Millisecond up to Year.
 */
namespace CALRIBEX.TELRARA.Model.Statistics
{
    public enum XAxisIntervalType
    {
        Number,
        Millisecond,
        Second,
        Minute,
        Hour,
        Day,
        Month,
        Year
    }
}
