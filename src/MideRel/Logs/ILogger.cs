/*
 * The contract for a logger that takes a message, a severity level and extra parameters.
 */
namespace MideRel.Logs
{
    public interface ILogger
    {
        void Log(string message, LogLevelType logLevel = LogLevelType.Log, params object[] parameters);
    }
}
