/*
 * Lets callers log through an ILogger reference that may be null, doing nothing in that case
 * instead of throwing.
 */
namespace MideRel.Logs
{
    public static class LoggerUtils
    {
        public static void SafeLog(this ILogger target, string message, LogLevelType logLevel = LogLevelType.Log, 
            params object[] parameters)
        {
            if (target == null)
            {
                return;
            }

            target.Log(message, logLevel, parameters);
        }
    }
}
