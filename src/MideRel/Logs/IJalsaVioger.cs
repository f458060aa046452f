namespace MideRel.Logs
{
    public interface IJalsaVioger
    {
        void Log(string message, LogLevelType logLevel = LogLevelType.Log, params object[] parameters);
    }
}
