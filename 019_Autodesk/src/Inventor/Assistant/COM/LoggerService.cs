using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.CompilerServices;

namespace Autodesk.Inventor.Assistant.COM
{
    /// <summary>
    /// Simple logger configuration for the MCP server
    /// </summary>
    public class LoggerConfiguration
    {
        /// <summary>
        /// Minimum log level to output
        /// </summary>
        public LogLevel MinimumLogLevel { get; set; } = LogLevel.None;

        /// <summary>
        /// Directory where log files will be created
        /// </summary>
        public string LogDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "AutodeskAssistant");

        /// <summary>
        /// Log file name
        /// </summary>
        public string LogFileName { get; set; } = "mcp_logs.txt";

        /// <summary>
        /// Maximum log file size in bytes before trimming (default: 10MB)
        /// </summary>
        public long MaxLogFileSize { get; set; } = 10 * 1024 * 1024;
    }

    /// <summary>
    /// Simple logger service that writes to a single log file using Microsoft.Extensions.Logging
    /// </summary>
    public class LoggerService : ILogger
    {
        /// <summary>
        /// Category text is written into every entry as "[name]"; an empty or null category leaves
        /// that slot blank.
        /// </summary>
        private readonly string _categoryName;
        private readonly string _logFilePath;
        private readonly LoggerConfiguration _config;
        private static readonly object _lock = new object();

        /// <summary>
        /// A null config falls back to defaults, whose MinimumLogLevel is None, so such a logger
        /// writes nothing unless the level is changed.
        /// </summary>
        public LoggerService(string categoryName, LoggerConfiguration? config = null)
        {
            _categoryName = categoryName;
            _config = config ?? new LoggerConfiguration();
            // The path is fixed at construction; changing LogDirectory or LogFileName on the
            // shared config later does not move this logger's file.
            _logFilePath = Path.Combine(_config.LogDirectory, _config.LogFileName);
        }

        /// <summary>
        /// Gets a logger instance for the specified type with the configured logging level.
        /// </summary>
        /// <param name="categoryName">The category name for the logger.</param>
        /// <returns>An ILogger instance for the specified type.</returns>
        public static ILogger Get(string categoryName)
        {
            // Loggers come from the shared factory, so repeated calls with the same category
            // return one cached instance.
            return LoggerServiceFactory.Instance.CreateLogger(categoryName);
        }

        /// <summary>
        /// Logs a trace/verbose level message.
        /// </summary>
        public static void Trace(string categoryName, string message)
        {
            Get(categoryName).LogTrace(message);
        }

        /// <summary>
        /// Logs a debug level message.
        /// </summary>
        public static void Debug(string categoryName, string message)
        {
            Get(categoryName).LogDebug(message);
        }

        /// <summary>
        /// Logs an error level message.
        /// </summary>
        public static void Error(string categoryName, string message)
        {
            Get(categoryName).LogError(message);
        }

        /// <summary>
        /// Handles an operation result and logs a message if the result indicates an error.
        /// </summary>
        /// <param name="result">The result code from the operation (0 indicates success, non-zero indicates error).</param>
        /// <param name="categoryName">The category name for the logger.</param>
        /// <param name="message">The message to log including the result code.</param>
        public static void HandleErrorWithMessage(int result, string categoryName, string message)
        {
            // Zero means success and logs nothing; any other value, negative included, is logged
            // as an error.
            if (result != 0)
            {
                Get(categoryName).LogError("{message} / resultCode = {result}", message, result);
            }
        }

        /// <summary>
        /// Callers must not rely on the returned scope, since it is null and using it as a
        /// disposable will fail.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state) where TState : notnull
        {
            // Simple implementation - scopes not used in MCP server context
            return null!;
        }

        /// <summary>
        /// With MinimumLogLevel None every real level is below it, so nothing is written.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel)
        {
            // Only log if the level meets or exceeds the configured minimum level
            return logLevel >= _config.MinimumLogLevel;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (!IsEnabled(logLevel))
                return;

            // Falls back to the state's own text when no formatter is given, and to an empty
            // string when both are null.
            var message = formatter?.Invoke(state, exception) ?? state?.ToString() ?? "";
            // Timestamps are UTC with milliseconds, e.g. "2024-01-05 13:02:07.123".
            var timestamp = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
            // Padding to seven characters lines up the columns; "INFORMATION" is longer and
            // overflows that width.
            var levelStr = logLevel.ToString().ToUpper().PadRight(7);
            var categoryStr = string.IsNullOrEmpty(_categoryName) ? "" : $"[{_categoryName}]";

            var logEntry = $"{timestamp} {levelStr} {categoryStr} {message}";

            if (exception != null)
            {
                logEntry += $" | Exception: {exception.Message}";
                // Stack traces are kept only for Error and Critical, which keeps lower-level
                // entries on one line.
                if (logLevel >= LogLevel.Error)
                {
                    logEntry += $" | StackTrace: {exception.StackTrace}";
                }
            }

            WriteToFile(logEntry);
        }

        private void WriteToFile(string logEntry)
        {
            // One lock shared by all logger instances, so separate categories writing the same file
            // are serialised against each other.
            lock (_lock)
            {
                // Append and trim run in one try so any I/O failure drops just this entry.
                try
                {
                    // Ensure log directory exists
                    if (!Directory.Exists(_config.LogDirectory))
                    {
                        Directory.CreateDirectory(_config.LogDirectory);
                    }

                    // Append log entry
                    File.AppendAllText(_logFilePath, logEntry + Environment.NewLine);

                    // Check if we need to trim the log file
                    TrimLogFileIfNeeded();
                }
                catch
                {
                    // Silently ignore file I/O errors to prevent logging from breaking the application
                }
            }
        }

        /// <summary>
        /// Runs after every append, so the file can exceed the limit only by the last entry before
        /// it is cut.
        /// </summary>
        private void TrimLogFileIfNeeded()
        {
            if (!File.Exists(_logFilePath))
                return;

            var fileInfo = new FileInfo(_logFilePath);
            // Default limit 10 MB; below that the file is left untouched.
            if (fileInfo.Length < _config.MaxLogFileSize)
                return;

            try
            {
                // Read all lines
                var lines = File.ReadAllLines(_logFilePath);

                // Keep only the last 80% of lines
                var keepLinesCount = (int)(lines.Length * 0.8);
                // Guards the zero-line case: with 0 lines, 80% is 0 and nothing is rewritten. With
                // 10 lines, the last 8 are kept.
                if (keepLinesCount < lines.Length)
                {
                    var linesToKeep = new string[keepLinesCount];
                    // Copies from the tail so the oldest entries are the ones dropped.
                    Array.Copy(lines, lines.Length - keepLinesCount, linesToKeep, 0, keepLinesCount);

                    // Write back the trimmed content
                    File.WriteAllLines(_logFilePath, linesToKeep);
                }
            }
            catch
            {
                // Ignore trimming errors
            }
        }
    }
}
