/*
 * Writes optional diagnostic lines through the process-wide System.Diagnostics.Trace to a file
 * under the user's temp folder. An environment variable turns this on once, at type
 * initialization. Every public write method checks the same cached flag first, so when logging is
 * off each call returns without doing anything.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Autodesk.Inventor.Mcp.STDIO
{
    internal static class LoggerService
    {
        private const string ENABLE_LOGS_ENV_VAR = "EnableInventorMcpLogs";

        private static readonly bool _enabled;

        static LoggerService()
        {
            // Only the exact text "1" enables logging; "true", "01" or an unset variable leave it
            // off. The value is read once, so later changes have no effect.
            _enabled = Environment.GetEnvironmentVariable(ENABLE_LOGS_ENV_VAR) == "1";
            if (!_enabled) return;

            string logPath = Path.Combine(Path.GetTempPath(), "AutodeskAssistant", "InvMcpStdio.log");
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(logPath)!);
                System.Diagnostics.Trace.Listeners.Add(new TextWriterTraceListener(logPath));
                System.Diagnostics.Trace.AutoFlush = true;
                LogFilePath = logPath;
            }
            catch (Exception)
            {
                // Logging is a diagnostic aid, never worth aborting the connection over.
            }

            // This runs even when listener setup failed; LogFilePath then stays null and the line
            // reaches only the listeners Trace already had.
            Trace("LoggerService", $"-------------------------------- Logger initialized. Log file: {logPath} ----------------------------------------------");
        }

        public static string? LogFilePath { get; private set; }

        public static bool IsEnabled => _enabled;

        public static void Trace(string source, string message)
        {
            if (!_enabled) return;
            System.Diagnostics.Trace.WriteLine($"[TRACE] [{source}] {message}");
        }

        public static void Error(string source, string message)
        {
            if (!_enabled) return;
            System.Diagnostics.Trace.WriteLine($"[ERROR] [{source}] {message}");
        }

        public static void RecordConnectionAttempt(EConnectionOutcome outcome, string message)
        {
            if (!_enabled) return;

            string result = outcome == EConnectionOutcome.Success ? "SUCCESS" : "FAILED";
            System.Diagnostics.Trace.WriteLine(
                $"[ATTEMPT] [{DateTime.Now:yyyy-MM-dd HH:mm:ss}] result={result} mode={outcome} exit={(int)outcome} message={message}");
        }
    }
}
