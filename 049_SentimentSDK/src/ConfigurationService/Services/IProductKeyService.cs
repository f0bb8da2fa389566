/*
 * Contract for resolving a product key from product line and environment code.
 */
using System.Threading.Tasks;

namespace SentimentSDK.ConfigurationService.Services
{
    internal interface IProductKeyService
    {
        Task<string> GetKey(string productLine, int buildEnv, string authToken = "");
    }
}
