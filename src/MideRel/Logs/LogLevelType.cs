namespace MideRel.Logs
{
    /// <summary>
    /// Ordered by severity: loggers drop levels below their minimum.
    /// </summary>
    public enum LogLevelType
    {
        Trace,
        Log,
        Warn,
        Error,
        Exception
    }
}
