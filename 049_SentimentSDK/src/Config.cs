/*
 * Settings that ProductConfig writes to and reads from Config.json: the build environment, which
 * is used only when EnableEnvironmentOverride is true, and the logging options.
 */
using System.Text.Json.Serialization;

namespace SentimentSDK;

public class Config
{
    public BuildEnvironment BuildEnvironment { get; set; } = BuildEnvironment.Production;

    public bool EnableEnvironmentOverride { get; set; }

    public LogConfig? Logging { get; set; }
}
public class LogConfig
{

    public string LogRootDirectory { get; set; } = "";

    public int LoggingLevel { get; set; } = (int)Serilog.Events.LogEventLevel.Information;

    public string LogOutputTemplate { get; set; } = "";
}
