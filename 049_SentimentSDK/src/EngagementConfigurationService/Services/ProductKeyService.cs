/*
 * Resolves a product key for a product line and environment code. With no auth token it reads a
 * built-in table; with a token it asks the configuration server. Environment codes outside 1 to 4
 * fall back to 3 before either path runs. The local path always appends a dash and the environment
 * code to the stored key, while the remote path appends it only for code 1.
 */
using SentimentSDK.WebUtils;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace SentimentSDK.EngagementConfigurationService.Services
{
    internal class ProductKeyService : SentimentSDK.ConfigurationService.Services.IProductKeyService
    {
        private readonly HttpClientWrapper httpClient;

        /// <summary>
        /// Maps environment codes to the names the server expects in the environment parameter.
        /// </summary>
        private static readonly Dictionary<int, string> envMap = new Dictionary<int, string>()
        {
            { 1, "Production"},
            { 2, "Staging" },
            { 3, "QA" },
            { 4, "Integration" }
        };

        /// <summary>
        /// Only these product lines resolve without a token; any other name throws in
        /// GetKeyFromLocalStorage.
        /// </summary>
        private static readonly Dictionary<string, string> productKeys = new Dictionary<string, string>()
        {
            {"INVPROSA", "<INVPROSA_PRODUCT_KEY>"},
            {"RVT", "<RVT_PRODUCT_KEY>"},
            {"RVTLT", "<RVTLT_PRODUCT_KEY>"},
            {"SAMPLEAPP", "<SAMPLEAPP_PRODUCT_KEY>"}
        };

        public ProductKeyService(HttpClientWrapper httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<string> GetKey(string productLine, int buildEnv, string authToken = "")
        {
            if (string.IsNullOrEmpty(productLine))
                throw new System.ArgumentException("Missing argument for parameter: productLine");

            // Example: a buildEnv of 0 or 7 becomes 3, so a local lookup for RVT returns the RVT
            // entry followed by "-3".
            if (buildEnv < 1 || buildEnv > 4)
                buildEnv = 3; //default to QA

            string producKey;
            if (string.IsNullOrEmpty(authToken))
            {
                producKey = GetKeyFromLocalStorage(productLine, buildEnv);
            }
            else
            {
                producKey = await GetKeyFromRemoteServer(productLine, buildEnv, authToken);
            }
            
            return producKey;
        }
        
        private string GetKeyFromLocalStorage(string productLine, int buildEnv)
        {
            // The lookup is case-sensitive because the dictionary uses the default string
            // comparer, so "rvt" is rejected.
            if (!productKeys.ContainsKey(productLine))
            {
                throw new System.ArgumentException("Invalid product line. Value of " + productLine + " is not valid.");
            }

            LogManager.Log.ForContext<ConfigurationManager>().Debug("Fetching product-key from local storage...");
            return AppendProductEnvValue(productKeys[productLine], buildEnv);
        }

        private async Task<string> GetKeyFromRemoteServer(string productLine, int buildEnv, string authToken)
        {
            // When reached through GetKey, the token is never empty here.
            if (string.IsNullOrEmpty(authToken)) 
            { 
                throw new ArgumentException("Missing argument for parameter: authToken"); 
            }

            LogManager.Log.ForContext<ConfigurationManager>().Debug("Fetching product-key from Autodesk server...");

            var payload = Payloads.CreateProductIdPayload(productLine, ConvertBuildEnvEnumToString(buildEnv));
            var response = await httpClient.SendGetRequest(Endpoints.ProductId(), payload, authToken);
            // A failed request yields an empty key rather than an exception.
            if (!response.IsSuccessStatusCode)
                return "";

            string productKey = JsonSerializer.Deserialize<string>(await response.Content.ReadAsStringAsync());
            // Example: with buildEnv 1, a server key K becomes "K-1"; with 2, 3 or 4, K is
            // returned unchanged.
            return buildEnv == 1 ? AppendProductEnvValue(productKey, buildEnv) : productKey;
        }

        private static string ConvertBuildEnvEnumToString(int buildEnv)
        {
            // Through GetKey, buildEnv is already in 1..4, so a name is always found.
            if (!envMap.ContainsKey(buildEnv))
                return "";

            return envMap[buildEnv];
        }

        private static string AppendProductEnvValue(string productKey, int buildEnv)
        {
            string envValue;

            // The default matches GetKey's fallback to 3.
            switch (buildEnv)
            {
                case 1:
                    envValue = "-1";
                    break;
                case 2:
                    envValue = "-2";
                    break;
                case 3:
                    envValue = "-3";
                    break;
                case 4:
                    envValue = "-4";
                    break;
                default:
                    envValue = "-3";
                    break;
            }

            return $"{productKey}{envValue}";
        }
    }
}
