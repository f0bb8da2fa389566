/*
 * Builds the request parameter maps for the product-key and engagement-configuration lookups.
 */
using System.Collections.Generic;

namespace SentimentSDK.EngagementConfigurationService
{
    internal static class Payloads
    {
        /// <summary>
        /// Called by ProductKeyService with buildEnv already turned into a name such as "Staging";
        /// a fresh map is built on each call.
        /// </summary>
        public static Dictionary<string, string> CreateProductIdPayload(string productLine, string buildEnv)
        {
            Dictionary<string, string> payload = new Dictionary<string, string>()
            {
                { "productName", productLine },
                { "environment", buildEnv }
            };

            return payload;
        }

        /// <summary>
        /// Used by EngagementService, which has already rejected an empty productKey.
        /// </summary>
        public static Dictionary<string, string> CreateActiveEngagementPayload(string productKey)
        {
            Dictionary<string, string> payload = new Dictionary<string, string>()
            {
                { "applicationId", productKey }
            };

            return payload;
        }
    }
}
