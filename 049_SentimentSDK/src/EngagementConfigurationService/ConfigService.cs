using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SentimentSDK.EngagementConfigurationService.Services;

namespace SentimentSDK.EngagementConfigurationService
{
    /// <summary>
    /// Thin facade that checks arguments, then resolves services from ServiceContainer.
    /// </summary>
    internal class ConfigService
    {
        internal ConfigService() { }

        /// <summary>
        /// Get the ProductKey value for any supported product.
        /// </summary>
        /// <param name="productLine">Product line'ex. "INVPROSA".</param>
        /// <param name="environment">Build environment [1,2,3,4]: 1=Prod, 2=Stage, 3=QA, 4=Integration.</param>
        /// <param name="authToken">Authentication token; when empty, the key is taken from local storage.</param>
        /// <returns>A string representing a product key.</returns>
        internal async Task<string> GetProductKey(string productLine, int environment, string authToken = "")
        {
            if (string.IsNullOrEmpty(productLine))
                throw new ArgumentException("Missing argument for parameter: productLine");
            
            // Here 3 means QA, matching ProductKeyService's map rather than
            // BuildEnvironment.Development.
            return await ServiceContainer.Get<ProductKeyService>().GetKey(productLine, environment, authToken);
        }

        /// <summary>
        /// Get the list of possible engagement events.
        /// </summary>
        /// <param name="productKey">Identifier of a product line (i.e. INVPROSA).</param>
        /// <param name="authToken">Authentication token sent with the request.</param>
        /// <returns>An HashSet object with a list of events.</returns>
        internal async Task<HashSet<string>> GetActiveEngagementEvents(string productKey, string authToken)
        {
            if (string.IsNullOrEmpty(productKey))
                throw new ArgumentException("Missing argument for parameter: productKey");

            // Returns an empty set when the service answers with a non-success status.
            return await ServiceContainer.Get<EngagementService>().GetActiveEngagementEvents(productKey, authToken);
        }
    }
}
