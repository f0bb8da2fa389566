namespace SentimentSDK.EngagementConfigurationService
{
    /// <summary>
    /// Builds the full endpoint URLs for the engagement configuration service.
    /// </summary>
    internal class Endpoints
    {
        private const string autodeskUrl = "https://developer.api.autodesk.com/egmtconf/v1/";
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
