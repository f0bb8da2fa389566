/*
 * Settings that each LoggerService reads: the directory and file name form the log path, and once
 * the file reaches MaxLogFileSize it is trimmed.
 */
using Microsoft.Extensions.Logging;

namespace Autodesk.Inventor.McpFramework;

public class LoggerConfiguration
{
    /// <summary>
    /// None turns off every level, because IsEnabled passes only levels at or above this value.
    /// </summary>
    public LogLevel MinimumLogLevel { get; set; } = LogLevel.None;
    public string LogDirectory { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AutodeskAssistant");
    public string LogFileName
    { get; set; } = "mcp_logs.txt";
    public long MaxLogFileSize { get; set; } = 10 * 1024 * 1024; // 10MB
}
