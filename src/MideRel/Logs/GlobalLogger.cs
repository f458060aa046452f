namespace MideRel.Logs
{
    /// <summary>
    /// Static entry point for code without its own logger; writes through a UnityLogger.
    /// </summary>
    public static class GlobalLogger
    {
        private static readonly ILogger _logger = new UnityLogger();

        public static void Log(string message, LogLevelType logLevel = LogLevelType.Log, params object[] parameters)
        {
            _logger.SafeLog(message, logLevel, parameters);
        }
    }
}
