using Microsoft.Extensions.Logging;

namespace Autodesk.Inventor.McpFramework;

/// <summary>
/// A custom TraceListener that forwards Debug.WriteLine and Trace.WriteLine calls
/// to the LoggerService, so all trace output appears in the MCP logs.
/// </summary>
public class LoggerTraceListener : System.Diagnostics.TraceListener
{
    /// <summary>
    /// Constructor that initializes the logger with the "LoggerTraceListener" category.
    /// </summary>
    public LoggerTraceListener()
    {
        // Trace output is forwarded here after this listener replaces the default ones.
        _logger = LoggerService.Get(nameof(LoggerTraceListener));
    }
    private readonly ILogger _logger;

    /// <summary>
    /// Writes a message without a newline to the log.
    /// </summary>
    /// <param name="message">The message to write.</param>
    public override void Write(string message)
    {
        // Write and WriteLine both go to Trace, so one Write call becomes its own log line.
        _logger.LogTrace(message);
    }

    /// <summary>
    /// Writes a message with a newline to the log.
    /// </summary>
    /// <param name="message">The message to write.</param>
    public override void WriteLine(string message)
    {
        _logger.LogTrace(message);
    }

    /// <summary>
    /// Handles Debug.Assert failures by logging them as errors.
    /// </summary>
    /// <param name="message">The assertion failure message.</param>
    public override void Fail(string message)
    {
        _logger.LogError("Debug.Assert failed: " + message);
    }

    /// <summary>
    /// Handles Debug.Assert failures with detail messages by logging them as errors.
    /// </summary>
    /// <param name="message">The main assertion failure message.</param>
    /// <param name="detailMessage">Additional details about the failure.</param>
    public override void Fail(string message, string detailMessage)
    {
        _logger.LogError("Debug.Assert failed: " + message + " | Details: " + detailMessage);
    }

    /// <summary>
    /// Handles trace events by mapping TraceEventType to Microsoft.Extensions.Logging.LogLevel.
    /// </summary>
    /// <param name="eventCache">Event cache containing thread ID and timestamp information.</param>
    /// <param name="source">The source of the trace event.</param>
    /// <param name="eventType">The type of trace event (Error, Warning, Information, etc.).</param>
    /// <param name="id">The event ID.</param>
    /// <param name="message">The trace message.</param>
    public override void TraceEvent(System.Diagnostics.TraceEventCache eventCache,
                                   string source,
                                   System.Diagnostics.TraceEventType eventType,
                                   int id,
                                   string message)
    {
        var logLevel = MapTraceEventTypeToLogLevel(eventType);
        // Calls Log directly with the event id, so the message is not treated as a format
        // template.
        _logger.Log(logLevel, id, message);
    }

    /// <summary>
    /// Handles formatted trace events by mapping TraceEventType to Microsoft.Extensions.Logging.LogLevel.
    /// </summary>
    /// <param name="eventCache">Event cache containing thread ID and timestamp information.</param>
    /// <param name="source">The source of the trace event.</param>
    /// <param name="eventType">The type of trace event (Error, Warning, Information, etc.).</param>
    /// <param name="id">The event ID.</param>
    /// <param name="format">A format string for the trace message.</param>
    /// <param name="args">Arguments to format into the message.</param>
    public override void TraceEvent(System.Diagnostics.TraceEventCache eventCache,
                                   string source,
                                   System.Diagnostics.TraceEventType eventType,
                                   int id,
                                   string format,
                                   params object[] args)
    {
        var logLevel = MapTraceEventTypeToLogLevel(eventType);
        var formattedMessage = args != null && args.Length > 0
            ? string.Format(format, args)
            : format;
        _logger.Log(logLevel, id, formattedMessage);
    }

    /// <summary>
    /// Maps System.Diagnostics.TraceEventType to Microsoft.Extensions.Logging.LogLevel.
    /// </summary>
    /// <param name="eventType">The trace event type to map.</param>
    /// <returns>The corresponding Microsoft.Extensions.Logging.LogLevel.</returns>
    private static LogLevel MapTraceEventTypeToLogLevel(System.Diagnostics.TraceEventType eventType)
    {
        // Verbose becomes Debug; any other value, such as Start or Stop, becomes Information.
        return eventType switch
        {
            System.Diagnostics.TraceEventType.Critical => LogLevel.Critical,
            System.Diagnostics.TraceEventType.Error => LogLevel.Error,
            System.Diagnostics.TraceEventType.Warning => LogLevel.Warning,
            System.Diagnostics.TraceEventType.Information => LogLevel.Information,
            System.Diagnostics.TraceEventType.Verbose => LogLevel.Debug,
            _ => LogLevel.Information
        };
    }
}
