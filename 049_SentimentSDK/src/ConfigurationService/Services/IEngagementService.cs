/*
 * Contract for fetching active engagement event names for a product key and token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SentimentSDK.ConfigurationService.Services
{
    internal interface IEngagementService
    {
        Task<HashSet<string>> GetActiveEngagementEvents(string productKey, string authToken);
    }
}
