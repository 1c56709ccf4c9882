namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    /// <summary>
    /// Marks a control whose Controls are built by the control itself; adding to them throws
    /// CannotAddControlsToControlException.
    /// </summary>
    public interface IReadOnlyControlContainer
    {
    }
}
