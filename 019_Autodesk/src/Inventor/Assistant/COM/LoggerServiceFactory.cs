using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Autodesk.Inventor.Assistant.COM
{
    /// <summary>
    /// Simple logger factory that creates LoggerService instances with file-based logging
    /// </summary>
    public class LoggerServiceFactory : ILoggerFactory
    {
        /// <summary>
        /// Lazy creation gives one thread-safe factory per process.
        /// </summary>
        private static readonly Lazy<LoggerServiceFactory> _instance = new Lazy<LoggerServiceFactory>(() => new LoggerServiceFactory());
        /// <summary>
        /// Checked outside the lock first so later accesses skip locking.
        /// </summary>
        private static bool _traceListenerRegistered = false;
        private static readonly object _traceListenerLock = new object();

        public static LoggerServiceFactory Instance
        {
            // Listener registration runs before the factory exists, so the listener's own logger
            // request re-enters here and is stopped by the flag already being set.
            get
            {
                // Register TraceListener on first access
                EnsureTraceListenerRegistered();
                return _instance.Value;
            }
        }

        private readonly Dictionary<string, ILogger> _loggers = new Dictionary<string, ILogger>();
        private readonly object _loggersLock = new object();
        /// <summary>
        /// All loggers share this one instance, so changes to its fields reach loggers already
        /// created.
        /// </summary>
        private LoggerConfiguration _configuration = new LoggerConfiguration();

        /// <summary>
        /// Gets or sets the logger configuration
        /// </summary>
        public LoggerConfiguration Configuration
        {
            get => _configuration;
            // Replacing the configuration affects only loggers created afterwards; cached ones
            // keep the old object.
            set => _configuration = value ?? new LoggerConfiguration();
        }

        private LoggerServiceFactory()
        {
            InitializeConfiguration();
        }

        private void InitializeConfiguration()
        {
            // Decide logging level based on environment variable
            var enableLogs = Environment.GetEnvironmentVariable("EnableInventorMcpLogs") == "1";

            if (enableLogs)
            {
                // Trace is the lowest level, so every entry is written.
                _configuration.MinimumLogLevel = LogLevel.Trace;
            }
            else
            {
                _configuration.MinimumLogLevel = LogLevel.None;
            }
        }

        // Does nothing in our simple implementation
        public void AddProvider(ILoggerProvider provider)
        {
            // No-op: We use a single file-based logger
        }

        public ILogger CreateLogger(string categoryName)
        {
            lock (_loggersLock)
            {
                // One logger per category name; the dictionary is keyed case-sensitively.
                if (!_loggers.TryGetValue(categoryName, out var logger))
                {
                    logger = new LoggerService(categoryName, _configuration);
                    _loggers[categoryName] = logger;
                }
                return logger;
            }
        }

        /// <summary>
        /// Registers the LoggerTraceListener to intercept Debug.Assert and Trace messages
        /// </summary>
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
                            // Set before the work so a failure is not retried on each access.
                            _traceListenerRegistered = true;

                            // Add our custom TraceListener to intercept Debug.Assert and Trace messages
                            var traceListener = new LoggerTraceListener();
                            // Clearing drops every listener, including any added elsewhere in the
                            // process, not just the default one.
                            Trace.Listeners.Clear(); // Remove default listeners to prevent Debug.Assert dialogs
                            Trace.Listeners.Add(traceListener);

                            // Flush after each write so output is not held in listener buffers.
                            Trace.AutoFlush = true;
                        }
                        catch
                        {
                            // Silently ignore any errors during TraceListener registration
                            // to prevent breaking the logging system
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only empties the cache; loggers already handed out keep working.
        /// </summary>
        public void Dispose()
        {
            lock (_loggersLock)
            {
                // Simple cleanup - our LoggerService doesn't hold resources
                _loggers.Clear();
            }
        }
    }
}
