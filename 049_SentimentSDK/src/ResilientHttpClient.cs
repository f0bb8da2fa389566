/*
 * Sends a GET with optional headers, retrying non-success responses through a Polly policy and
 * logging to its own console logger.
 */
using Polly;
using Serilog;

namespace SentimentSDK;

internal class ResilientHttpClient
{
    public async Task<HttpResponseMessage?> Get(string url, 
        Dictionary<string, string>? headers, Dictionary<string, string>? urlParameters)
    {
        var logger = new LoggerConfiguration().MinimumLevel.Verbose()
       .Enrich.FromLogContext()
       .WriteTo.Console()
       .CreateLogger();

        var client = new HttpClient();
        if (headers != null)
        {
            foreach (var header in headers)
            {
                client.DefaultRequestHeaders.Add(header.Key, header.Value);
            }
        }

        try
        {
            // Three retries with a fixed 2-second wait, so a persistently failing URL is tried
            // four times over about 6 seconds of waiting.
            var policy = Policy.HandleResult<HttpResponseMessage>(message => !message.IsSuccessStatusCode)
                    .WaitAndRetryAsync(retryCount: 3, attempt => TimeSpan.FromSeconds(2),
                    (result, timeSpan, retryCount, context) =>
                    {
                        logger.Warning($"Request failed with {result.Result.StatusCode}. Waiting {timeSpan} " +
                            $"before next retry. Retry attempt {retryCount}");
                        logger.Warning("Requested URL: " + url);
                    });

            var response = await policy.ExecuteAsync(async () =>
                await client.GetAsync(url).ConfigureAwait(false));

            if (response.IsSuccessStatusCode)
            {
                logger.Information("Response was successful.");
            }
            else
            {
                logger.Error($"Response from {url} failed. Status code {response.StatusCode}");
            }

            // After the retries run out, the last failing response is returned, not null.
            return response;
        }
        catch (Exception e)
        {
            // Null is returned only when an exception escapes, such as a network error, which the
            // policy does not retry since it handles results only.
            logger.Error("Exception: " + e.Message);

            return null;
        }
    }
}
