/*
 * Creates the SDK's Serilog logger, writing to the console and to a daily rolling file in a
 * per-product-line folder. Log is null until Initialize runs from ProductConfig's constructor, so
 * nothing can log before a ProductConfig exists.
 */
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace SentimentSDK;

internal static class LogManager
{

    private const string LogFileName = "/sentiment-log.txt";
    private static string LogOutputDirectory = "";
    private static string ProductLine = "";

    internal static Logger Log = null!;

    internal static void Initialize(string productLine, LogConfig logConfig)
    {

        // Set first because CreateLogDirectories builds the output folder from it.
        ProductLine = productLine;
        CreateLogDirectories(logConfig.LogRootDirectory);

        string logOutputPath = $"{LogOutputDirectory}{LogFileName}";
     
        const string logTemplate = "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}";

        var logLevel = (LogEventLevel)logConfig.LoggingLevel;

        // The logger passes everything, and each sink filters at the configured level; the file
        // sink rolls daily, caps each file at 1 GiB and keeps 31 files.
        Log = new LoggerConfiguration().MinimumLevel.Verbose().
            WriteTo.Console(logLevel, logTemplate).
            WriteTo.File(logOutputPath, logLevel, logConfig.LogOutputTemplate,
             fileSizeLimitBytes: new long?(1073741824L), rollingInterval: RollingInterval.Day,
             retainedFileCountLimit: 31).CreateLogger();

        Log.Information("Logger initialized");
    }

    private static void CreateLogDirectories(string logRootDirectory)
    {
        try
        {
            // Root and product line are joined without a separator, so the root needs a trailing
            // slash: ".../Logs/" and "ABC" give ".../Logs/ABC".
            LogOutputDirectory = $"{logRootDirectory}{ProductLine}";
            var appLogRootDirectory = new DirectoryInfo(logRootDirectory);

            // Create the log root path and the child productline subdirectory
            if (!appLogRootDirectory.Exists)
            {
                appLogRootDirectory.Create();
                appLogRootDirectory.CreateSubdirectory(ProductLine);
            }
            else if (!Directory.Exists(LogOutputDirectory))
            {
                appLogRootDirectory.CreateSubdirectory(ProductLine);
            }
        }

        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }
}
