/*
 * Event-type names equal to the et values PxApiWrapper sends, which it writes as literals.
 */
using System.Net.NetworkInformation;
using SentimentSDK.EngagementConfigurationService;

namespace SentimentSDK.Gainsight
{
    public static class PxEventType
    {
        public const string Identify = "identify";
        public const string SessionInitialize = "sessionInitialized";
        public const string CustomEvent = "custom";
    }
}
