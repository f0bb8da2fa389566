using Microsoft.Extensions.Logging;

namespace Autodesk.Inventor.McpFramework;

/// <summary>
/// Centralized factory responsible for creating Microsoft ILogger instances using Microsoft Logging extensions.
/// Consolidates all LoggerService management and provides uniform logging configuration from one entry point.
/// LogLevel is globally controlled so all existing objects will immediately see that setting.
/// </summary>
public class LoggerServiceFactory : ILoggerFactory, IDisposable
{
    public static LoggerServiceFactory Instance
    {
        get
        {
            // Every access installs the trace listener first, so Trace output is routed before any
            // logger is used.
            EnsureTraceListenerRegistered();
            return _instance.Value;
        }
    }

    public LoggerConfiguration Configuration
    {
        get => _configuration;
        // Null becomes the defaults, so loggers never see a null configuration; loggers created
        // earlier keep the old object.
        set => _configuration = value ?? new LoggerConfiguration();
    }

    /// <summary>
    /// Raised after a log line has been written to the log file.
    /// The argument is the exact formatted line that was written.
    /// Anyone (e.g. the Inventor UI) may subscribe. Handler must be non-blocking.
    /// </summary>
    public static event Action<string> LogWritten;

    /// <summary>
    /// Sets the global enabled/disabled log state for AutodeskAssistant.
    /// When true, sets minimum log level to Trace (all messages enabled).
    /// When false, sets minimum log level to None (no messages enabled).
    /// </summary>
    public static void SetLoggingEnabled(bool enabled)
    {
        Instance.Configuration.MinimumLogLevel = enabled
            ? LogLevel.Trace
            : LogLevel.None;
    }

    /// <summary>
    /// Returns the absolute path of the currently configured log file.
    /// Built dynamically from <see cref="Configuration"/> so user-side changes are honored.
    /// </summary>
    public static string DefaultLogFilePath =>
        System.IO.Path.Combine(Instance.Configuration.LogDirectory,
                               Instance.Configuration.LogFileName);

    internal static void NotifyLogWritten(string formattedLine)
    {
        // Runs on the logging thread, so a slow handler slows every log call.
        LogWritten?.Invoke(formattedLine);
    }

    private LoggerServiceFactory()
    {
        InitializeConfiguration();
    }

    private readonly Dictionary<string, ILogger> _loggers = new Dictionary<string, ILogger>();
    private readonly object _loggersLock = new object();
    private LoggerConfiguration _configuration = new LoggerConfiguration();

    private void InitializeConfiguration()
    {
          var enableInventorMcpLogs = Environment.GetEnvironmentVariable("EnableInventorMcpLogs");
        // Only the exact value "1" turns on trace logging at startup.
        if (enableInventorMcpLogs == "1")
        {
            _configuration.MinimumLogLevel = LogLevel.Trace;
        }
        else
        {
            _configuration.MinimumLogLevel = LogLevel.None;
        }
    }

    public void AddProvider(ILoggerProvider provider)
    {
        // Logger Service Factory uses default provider and ignores additions.
    }

    public ILogger CreateLogger(string categoryName)
    {
        lock (_loggersLock)
        {
            // One logger per category, cached for the life of the factory.
            if (!_loggers.TryGetValue(categoryName, out var logger))
            {
                logger = new LoggerService(categoryName, _configuration);
                _loggers[categoryName] = logger;
            }
            return logger;
        }
    }

    private static readonly Lazy<LoggerServiceFactory> _instance =
        new Lazy<LoggerServiceFactory>(() => new LoggerServiceFactory());

    private static bool _traceListenerRegistered = false;
    private static readonly object _traceListenerLock = new object();

    private static void EnsureTraceListenerRegistered()
    {
        if (!_traceListenerRegistered)
        {
            lock (_traceListenerLock)
            {
                if (!_traceListenerRegistered)
                {
                    try
                    {
                        // Set before setup so that a failing setup is not retried on every call.
                        _traceListenerRegistered = true;
                        // Add a custom TraceListener that forwards Debug.WriteLine and Trace.WriteLine
                        // to LoggerService, so all trace output appears in the MCP logs
                        var loggerTraceListener = new LoggerTraceListener();
                        // Removes all existing listeners, including any that the host process
                        // added.
                        System.Diagnostics.Trace.Listeners.Clear(); // Optional: remove default listener
                        System.Diagnostics.Trace.Listeners.Add(loggerTraceListener);
                        System.Diagnostics.Trace.AutoFlush = true; // Ensure output is flushed immediately
                    }
                    catch
                    {
                        // Ignore errors in setting up the trace listener to avoid
                        // affecting normal library operation
                    }
                }
            }
        }
    }

    public void Dispose()
    {
        lock (_loggersLock)
        {
            _loggers.Clear();
        }
    }
}
