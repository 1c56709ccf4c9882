namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// Named values: the parameters of a media type, the query string of a request.
    /// </summary>
    public interface IValueContainer
    {
        bool HasValue(string name);
        string GetValue(string name);
    }
}
