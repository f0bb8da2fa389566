/*
 * Resolves the SDK's app-data folder once, in the static constructor, by expanding environment
 * variables in a fixed path and turning backslashes into forward slashes; also reports network
 * availability.
 */
using System.Net.NetworkInformation;

namespace SentimentSDK;

internal static class SysUtils
{
    internal static readonly string ShortAppDataPath = "%APPDATA%/Autodesk/SentimentSDK/";
    internal static readonly string ExpandedAppDataPath = "";

    static SysUtils()
    {
        ExpandedAppDataPath = ExpandEnvVars(ShortAppDataPath).Replace("\\", "/");
    }

    internal static string ExpandEnvVars(string path)
    {
        return Environment.ExpandEnvironmentVariables(path);
    }

    internal static bool IsNetworkAvailable()
    {
        return NetworkInterface.GetIsNetworkAvailable();
    }
}
