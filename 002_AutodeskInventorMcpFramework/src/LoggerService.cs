using Microsoft.Extensions.Logging;
using System.IO;

namespace Autodesk.Inventor.McpFramework;

/// <summary>
/// File logger shared per category; every instance from the factory uses the same configuration
/// object, so level changes apply at once.
/// </summary>
public class LoggerService : ILogger
{
    private readonly string _categoryName;
    private readonly string _logFilePath;
    private readonly LoggerConfiguration _config;
    private static readonly object _lock = new object();

    public LoggerService(string categoryName,
                         LoggerConfiguration config = null)
    {
        _categoryName = categoryName;
        _config = config ?? new LoggerConfiguration();

        _logFilePath = Path.Combine(_config.LogDirectory, _config.LogFileName);
    }

    /// <summary>
    /// Gets a logger instance for the specified category from the default factory.
    /// </summary>
    public static ILogger Get(string categoryName)
    {
        return LoggerServiceFactory.Instance.CreateLogger(categoryName);
    }

    /// <summary>
    /// Logs a trace message with the specified category.
    /// </summary>
    public static void Trace(string categoryName, string message)
    {
        ILogger logger = Get(categoryName);
        logger.LogTrace(message);
    }

    /// <summary>
    /// Logs a debug message with the specified category.
    /// </summary>
    public static void Debug(string categoryName, string message)
    {
        ILogger logger = Get(categoryName);
        logger.LogDebug(message);
    }

    /// <summary>
    /// Logs an error message with the specified category.
    /// </summary>
    public static void Error(string categoryName, string message)
    {
        ILogger logger = Get(categoryName);
        logger.LogError(message);
    }

    /// <summary>
    /// Logs an error message with the specified category if the result indicates an error.
    /// </summary>
    public static void HandleErrorWithMessage(int result, string categoryName, string message)
    {
        if (result != 0)
        {
            ILogger logger = Get(categoryName);
            logger.LogError("{message} / resultCode = {result}", message, result);
        }
    }

    public IDisposable BeginScope<TState>(TState state)
    {
        return null;
    }

    public bool IsEnabled(LogLevel logLevel)
    {
        // Because LogLevel.None is the highest value, a minimum of None turns off every level.
        return logLevel >= _config.MinimumLogLevel;
    }

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
    {
        if (!IsEnabled(logLevel))
        {
            return;
        }

        // Falls back to the state's text when there is no formatter or it returns null, and never
        // passes null on.
        string message = (formatter != null ? formatter(state, exception) : null) ?? state?.ToString() ?? "";
        var timestamp = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
        var levelString = logLevel.ToString().ToUpper().PadRight(7);
        var categoryString = string.IsNullOrEmpty(_categoryName) ? "" : $"[{_categoryName}]";
        string logEntry = $"{timestamp} {levelString} {categoryString} {message}";

        if (exception != null)
        {
            logEntry += $" | Exception: {exception.Message}";
            // Stack traces are added only for Error and Critical, to keep lower-level lines short.
            if (logLevel >= LogLevel.Error)
                logEntry += $" | StackTrace: {exception.StackTrace}";
        }

        WriteToFile(logEntry);
        LoggerServiceFactory.NotifyLogWritten(logEntry);
    }

    private void WriteToFile(string logEntry)
    {
        // The lock is shared by all instances, because different categories write to the same
        // file, so writes from separate loggers are serialized against each other.
        lock (_lock)
        {
            try
            {
                if (!Directory.Exists(_config.LogDirectory))
                {
                    Directory.CreateDirectory(_config.LogDirectory);
                }
                File.AppendAllText(_logFilePath, logEntry + Environment.NewLine);
                // Trimming runs after every write, so the file can grow past the limit by one
                // entry.
                TrimLogFileIfNeeded();
            }
            catch
            {
                // Silently fail to avoid affecting the main application
            }
        }
    }

    private void TrimLogFileIfNeeded()
    {
        if (!File.Exists(_logFilePath))
            return;

        var fileInfo = new FileInfo(_logFilePath);
        if (fileInfo.Length < _config.MaxLogFileSize)
            return;

        // Trim by reading all lines and keeping only recent ones
        try
        {
            var lines = File.ReadAllLines(_logFilePath);
            // Keeps the newest 80% of lines, for example 1000 lines becomes the last 800.
            var linesToKeep = (int)(lines.Length * 0.8); // Keep 80% of recent lines

            if (linesToKeep < lines.Length)
            {
                var newLines = new string[linesToKeep];
                Array.Copy(lines, lines.Length - linesToKeep, newLines, 0, linesToKeep);
                File.WriteAllLines(_logFilePath, newLines);
            }
        }
        catch
        {
            // Silently fail if trimming fails
        }
    }
}
