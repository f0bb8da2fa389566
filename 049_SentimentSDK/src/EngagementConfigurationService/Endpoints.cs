/*
 * Builds the two configuration service URLs from one base address that can be overridden.
 */
namespace SentimentSDK.EngagementConfigurationService
{
    internal class Endpoints
    {
        // The setting SENTIMENTSDK_CONFIGURATION_URL (environment) points the service elsewhere.
        private static string autodeskUrl => System.Environment.GetEnvironmentVariable("SENTIMENTSDK_CONFIGURATION_URL") ?? "https://developer.api.autodesk.com/egmtconf/v1/";
        private const string productIdEP = "Product";
        private const string configurationEP = "Configuration";

        internal static string ProductId()
        {
            return $"{autodeskUrl}{productIdEP}";
        }

        internal static string EngagementConfiguration()
        {
            return $"{autodeskUrl}{configurationEP}";
        }
    }
}
