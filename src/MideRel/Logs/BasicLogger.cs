using System;
using System.Collections.Generic;
using UnityEngine;

namespace MideRel.Logs
{
    public class BasicLogger : ILogger
    {
        #region Consts

        private const string LOG_MESSAGE_FORMAT = "[{0} ({1}) - {2}] {3}";
        /// <summary>
        /// hh is the 12-hour clock with no AM/PM marker.
        /// </summary>
        private const string LOG_TIME_FORMAT = "hh:mm:ss";

        private const string PREFIX_FORMAT = "[{0}] ";

        #endregion

        #region Variables - static
        
        // Stored to optimize performance
        private static int _lastDateStringFrame = -1;
        private static string _dateTimeString;

        private static readonly Dictionary<LogLevelType, string> _logTypeNameDictionary;

        #endregion

        #region Variables

        private readonly string _logFormat;

        #endregion

        #region Events - public

        public event Action<LogLevelType, string> ReceivedLog;

        #endregion

        #region Constructors - static 

        static BasicLogger()
        {
            // Cache enum values to strings
            _logTypeNameDictionary = new Dictionary<LogLevelType, string>();
            foreach (LogLevelType value in Enum.GetValues(typeof(LogLevelType)))
            {
                _logTypeNameDictionary.Add(value, value.ToString().ToUpper());
            }
        }

        #endregion

        #region Constructors - public

        public BasicLogger(string logPrefix = null)
        {
            MinLogLevel = LogLevelType.Trace;
            IsEnabled = true;
            LogPrefix = logPrefix;

            // Make log message format (with or without prefix)
            _logFormat = string.IsNullOrEmpty(logPrefix) ? 
                LOG_MESSAGE_FORMAT : string.Format(PREFIX_FORMAT, logPrefix) + LOG_MESSAGE_FORMAT;
        }

        #endregion

        #region Properties - public

        public string LogPrefix { get; set; }
        public LogLevelType MinLogLevel { get; set; }
        public bool IsEnabled { get; set; }

        #endregion

        #region Methods - public

        public void Log(string message, LogLevelType logLevel = LogLevelType.Log, params object[] parameters) {
            // Prohibit bad calls
            if (!IsEnabled || logLevel < MinLogLevel) {
                return;
            }

            // Subscribers get it before OnLogged, so they still receive it if OnLogged throws.
            message = FormatMessage(message, logLevel, parameters);

            // Send log to subscribers
            ReceivedLog.SafeInvoke(logLevel, message);

            // Implementation specific logic
            OnLogged(logLevel, message);
        }

        #endregion

        #region Methods - private

        /// <summary>
        /// Convert to a final, formatted log message based on parameters
        /// </summary>
        private string FormatMessage(string message, LogLevelType logLevel = LogLevelType.Log, params object[] parameters)
        {
            // string.Format runs only with parameters. Without them, braces print as written; with
            // them, literal braces must be doubled.
            var domainMessage = parameters != null && parameters.Length > 0 ? 
                string.Format(message, parameters) : message;

            // The lookup throws for a value cast from an int outside the enum.
            return string.Format(_logFormat, _logTypeNameDictionary[logLevel], GetLogTime(), Time.frameCount, domainMessage);
        }

        protected virtual string GetLogTime()
        {
            // Save garbage by caching the last seen date time string until the next frame
            if (Time.frameCount != _lastDateStringFrame)
            {
                _lastDateStringFrame = Time.frameCount;
                _dateTimeString = DateTime.Now.ToString(LOG_TIME_FORMAT);
            }

            return _dateTimeString;
        }

        /// <summary>
        /// Overridable - actual logging.
        /// </summary>
        protected virtual void OnLogged(LogLevelType logLevel, string formattedMessage)
        {
        }

        #endregion
    }
}
