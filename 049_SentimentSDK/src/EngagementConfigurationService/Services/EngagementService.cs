/*
 * Fetches the active engagement event names for a product key from the configuration endpoint.
 */
using SentimentSDK.WebUtils;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace SentimentSDK.EngagementConfigurationService.Services
{
    internal class EngagementService : SentimentSDK.ConfigurationService.Services.IEngagementService
    {
        private readonly HttpClientWrapper httpClient;

        public EngagementService(HttpClientWrapper httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<HashSet<string>> GetActiveEngagementEvents(string productKey, string authToken)
        {
            if (string.IsNullOrEmpty(productKey))
                throw new System.ArgumentException("Missing argument for parameter: productKey");

            // The payload carries the key under applicationId.
            HttpResponseMessage response = await httpClient.SendGetRequest(
                Endpoints.EngagementConfiguration(), 
                Payloads.CreateActiveEngagementPayload(productKey),
                authToken);

            // Any non-success status yields an empty set rather than an exception.
            if (!response.IsSuccessStatusCode)
                return new HashSet<string>();

            // The body is read as a JSON array of strings; repeated names collapse into one set
            // entry, so ["a","a","b"] gives two entries.
            return new HashSet<string>(JsonSerializer.Deserialize<List<string>>(await response.Content.ReadAsStringAsync()));
        }
    }
}
