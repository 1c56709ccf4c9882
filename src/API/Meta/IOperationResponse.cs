namespace CALRIBEX.TELRARA.API.Meta
{
    /// <summary>
    /// Returns itself so headers can be chained.
    /// </summary>
    public interface IOperationResponse
    {
        IOperationResponse AddHeader(string name, string type, string description);
    }
}
