/*
 * Loads per-product settings from Config.json in the app-data folder, writing a default file on
 * first run, and then sets up logging. The constructor order matters: the folder must exist before
 * the default file is written. The configuration must also be loaded before LogManager.Initialize
 * reads its Logging section.
 */
using System.Text.Json;

namespace SentimentSDK;

internal class ProductConfig
{
    private Config? appConfig;

    internal string ProductLine { get; private set; } = "";

    /// <summary>
    /// Starts as the caller's value and is replaced only when the loaded file enables the override.
    /// </summary>
    internal BuildEnvironment BuildEnv { get; private set; }

    private readonly string expandedAppDataPath = "";
    private readonly string configPath = "";
    private readonly string defaultLogPath = "";

    internal ProductConfig(string productLine, BuildEnvironment buildEnv)
    {
        ProductLine = productLine;
        BuildEnv = buildEnv;

        expandedAppDataPath = SysUtils.ExpandedAppDataPath;
        configPath = expandedAppDataPath + "Config.json";
        defaultLogPath = expandedAppDataPath + "Logs/";

        InitAppDirectory();

        LoadConfig();

        // Expects a Logging section; default configurations always have one.
        LogManager.Initialize(ProductLine, appConfig!.Logging!);
    }

    private void InitAppDirectory()
    {

        try
        {
            var sentimentApp = new DirectoryInfo(expandedAppDataPath);
            if (!sentimentApp.Exists)
            {
                sentimentApp.Create();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    private bool CreateConfig()
    {
        // An existing file is never overwritten; returning false tells LoadConfig to read it.
        if (File.Exists(configPath))
        {
            return false;
        }

        appConfig = GetDefaultConfig();

        var serializeOptions = new JsonSerializerOptions { WriteIndented = true };
        var jsonString = JsonSerializer.Serialize(appConfig, serializeOptions);

        // Enum values are written as numbers because no string converter is configured.
        File.WriteAllText(configPath, jsonString);

        return true;
    }

    private void LoadConfig()
    {
        if (CreateConfig())
        {
            return;
        }

        Config? appConfigTemp = null;

        bool loaded = false;
        try
        {
            appConfigTemp = JsonSerializer.Deserialize<Config>(File.ReadAllText(configPath));
            loaded = true;
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }

        // An unreadable or malformed file falls back to defaults in memory only; the file on disk
        // is left as it is, and BuildEnv keeps the caller's value.
        if (!loaded)
        {
            appConfig = GetDefaultConfig();
            return;
        }

        appConfig = appConfigTemp;

        if (appConfig!.EnableEnvironmentOverride)
        {
            BuildEnv = appConfig.BuildEnvironment;
        }
    }

    private Config GetDefaultConfig()
    {
        var config = new Config
        {
            Logging = new LogConfig
            {
                LogRootDirectory = defaultLogPath,
                LogOutputTemplate = "[{Timestamp:HH:mm:ss} {Level:u3}]" +
                "[{SourceContext}] {Message:lj}{NewLine}{Exception}"
            }
        };

        return config;
    }
}
