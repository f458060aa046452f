/*
 * A BasicLogger whose output step sends each formatted message to the Unity console. Trace and log
 * go to Debug.Log, warnings to Debug.LogWarning, and errors and exceptions to Debug.LogError.
 */
using System;
using UnityEngine;

namespace MideRel.Logs
{
    public class UnityLogger : BasicLogger
    {
        private const string UNSUPPORTED_LOG_LEVEL_ERROR_FORMAT = "Log level {0} is unsupported";

        public UnityLogger(string logPrefix = null) : base(logPrefix)
        {
        }

        protected override void OnLogged(LogLevelType logLevel, string formattedMessage)
        {
            switch (logLevel)
            {
                case LogLevelType.Trace:
                case LogLevelType.Log:
                    Debug.Log(formattedMessage);
                    break;
                case LogLevelType.Warn:
                    Debug.LogWarning(formattedMessage);
                    break;
                case LogLevelType.Error:
                case LogLevelType.Exception:
                    Debug.LogError(formattedMessage);
                    break;
                default:
                    // A level with no case here throws only after subscribers have already
                    // received the message.
                    throw new ArgumentOutOfRangeException("logLevel", string.Format(UNSUPPORTED_LOG_LEVEL_ERROR_FORMAT, logLevel));
            }
        }
    }
}
