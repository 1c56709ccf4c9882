namespace CALRIBEX.TELRARA.API
{
    /// <summary>
    /// The outcome of an API request; the start maps each to an HTTP status.
    /// </summary>
    public enum StatusCode
    {
        OK,
        NO_CONTENT,
        RESET_CONTENT,
        INVALID_REQUEST,
        INVALID_STATE,
        NOT_AUTHENTICATED,
        NOT_AUTHORIZED,
        PATH_NOT_FOUND,
        METHOD_NOT_ALLOWED,
        SERVER_ERROR,
        NOT_IMPLEMENTED
    }
}
