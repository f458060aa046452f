/*
 * A static entry point that passes each message, level and parameter list to one shared
 * UnityLogger through SafeLog.
 */
namespace MideRel.Logs
{
    public static class GlobalLogger
    {
        private static readonly ILogger _logger = new UnityLogger();

        public static void Log(string message, LogLevelType logLevel = LogLevelType.Log, params object[] parameters)
        {
            _logger.SafeLog(message, logLevel, parameters);
        }
    }
}
