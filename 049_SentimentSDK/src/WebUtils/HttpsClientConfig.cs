/*
 * Defines a Polly retry policy for transient HTTP errors and 404 responses: six retries, waiting
 * 2^n seconds each time, so 2, 4, 8, 16, 32, then 64 seconds.
 */
using Polly;
using Polly.Extensions.Http;

namespace SentimentSDK.WebUtils;

internal static class HttpsClientConfig
{

    private static IAsyncPolicy<HttpResponseMessage> GetRetryPolicy()
    {
        return HttpPolicyExtensions.HandleTransientHttpError()
           .OrResult(msg => msg.StatusCode == System.Net.HttpStatusCode.NotFound)
           .WaitAndRetryAsync(6, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));
    }

}
