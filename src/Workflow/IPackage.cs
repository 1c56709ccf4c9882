namespace CALRIBEX.TELRARA.Workflow
{
    /// <summary>
    /// A unit of work that modules register as a package, a scheduled process or an implement
    /// script.
    /// </summary>
    public interface IPackage
    {
        void Apply();
    }
}
