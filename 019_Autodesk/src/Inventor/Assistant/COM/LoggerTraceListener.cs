using Microsoft.Extensions.Logging;
using System.Diagnostics;

namespace Autodesk.Inventor.Assistant.COM
{
    /// <summary>
    /// TraceListener that forwards Debug.Assert failures and Trace messages to Microsoft.Extensions.Logging
    /// This prevents Debug.Assert dialog boxes from appearing and causing Inventor to freeze
    /// </summary>
    public class LoggerTraceListener : TraceListener
    {
        /// <summary>
        /// Forwards to the "LoggerTraceListener" category, so output obeys the same file-log level
        /// switch.
        /// </summary>
        private readonly ILogger _logger;

        public LoggerTraceListener()
        {
            _logger = LoggerService.Get(nameof(LoggerTraceListener));
        }

        /// <summary>
        /// Handles Debug.Write and Trace.Write messages
        /// </summary>
        public override void Write(string? message)
        {
            _logger.LogTrace(message);
        }

        /// <summary>
        /// Handles Debug.WriteLine and Trace.WriteLine messages
        /// </summary>
        public override void WriteLine(string? message)
        {
            _logger.LogTrace(message);
        }

        /// <summary>
        /// Handles Debug.Assert failures by logging them instead of showing a dialog
        /// </summary>
        public override void Fail(string? message)
        {
            // Logged as Error instead of letting the assert raise a dialog.
            _logger.LogError("Debug.Assert failed: " + message);
        }

        /// <summary>
        /// Handles Debug.Assert failures with detail messages
        /// </summary>
        public override void Fail(string? message, string? detailMessage)
        {
            _logger.LogError("Debug.Assert failed: " + message + " | Details: " + detailMessage);
        }

        /// <summary>
        /// Handles TraceEvent calls
        /// </summary>
        public override void TraceEvent(TraceEventCache? eventCache, string source, TraceEventType eventType, int id, string? message)
        {
            var logLevel = MapTraceEventTypeToLogLevel(eventType);
            // The event id is passed through as the EventId of the entry.
            _logger.Log(logLevel, id, message);
        }

        /// <summary>
        /// Handles TraceEvent calls with formatted messages
        /// </summary>
        public override void TraceEvent(TraceEventCache? eventCache, string source, TraceEventType eventType, int id, string? format, params object?[]? args)
        {
            var logLevel = MapTraceEventTypeToLogLevel(eventType);

            // Format the message with arguments if provided
            string? message = format;
            // Without arguments the format string is logged as-is, so braces in it are not parsed.
            if (args != null && args.Length > 0)
            {
                message = string.Format(format!, args);
            }

            _logger.Log(logLevel, id, message);
        }

        /// <summary>
        /// Maps TraceEventType to Microsoft.Extensions.Logging.LogLevel
        /// </summary>
        private static LogLevel MapTraceEventTypeToLogLevel(TraceEventType eventType)
        {
            // Verbose maps to Debug; Start, Stop and other activity types fall through to
            // Information.
            return eventType switch
            {
                TraceEventType.Critical => LogLevel.Critical,
                TraceEventType.Error => LogLevel.Error,
                TraceEventType.Warning => LogLevel.Warning,
                TraceEventType.Information => LogLevel.Information,
                TraceEventType.Verbose => LogLevel.Debug,
                _ => LogLevel.Information
            };
        }
    }
}
