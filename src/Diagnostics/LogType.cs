namespace CALRIBEX.TELRARA.Diagnostics
{
    /// <summary>
    /// Severity of a log entry. Information and Critical are the platform's names for Info and Fatal.
    /// </summary>
    public enum LogType
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
        Information = Info,
        Critical = Fatal
    }
}
