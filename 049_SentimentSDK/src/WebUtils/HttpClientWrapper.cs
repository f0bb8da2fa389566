/*
 * Builds and sends HTTP requests with optional query parameters and a Bearer token. SendGetRequest
 * checks the URL, CreateRequestMessage assembles the message, and SendRequest sends it with a
 * client created for that one request.
 */
using System.Net.Http.Headers;

namespace SentimentSDK.WebUtils;

internal class HttpClientWrapper
{
    public HttpClientWrapper()
    {
    }

    private async Task<HttpRequestMessage> CreateRequestMessage(string url, 
        HttpMethod method, Dictionary<string, string>? queryParams = null, string authToken = "")
    {
        var requestMessage = new HttpRequestMessage
        {
            Method = method
        };

        // GET puts the parameters in the query string; other methods send them as a form-encoded
        // body and then need a non-null map.
        if (method == HttpMethod.Get)
        {
            requestMessage.RequestUri = await BuildUriString(url, queryParams);
        }
        else
        {
            requestMessage.RequestUri = new Uri(url);
            requestMessage.Content = new FormUrlEncodedContent(queryParams!);
        }
        if (!string.IsNullOrEmpty(authToken))
        {
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authToken);

        }
        return requestMessage;
    }

    private async Task<Uri> BuildUriString(string url, Dictionary<string, string>? queryParams)
    {
        var builder = new UriBuilder(url);
        if (queryParams != null)
        {
            // Pairs are URL-encoded and joined with &, replacing any query already in url: {a: "x
            // y", b: "1"} gives "a=x+y&b=1".
            var query = new FormUrlEncodedContent(queryParams);
            builder.Query = await query.ReadAsStringAsync();
        }

        return builder.Uri;
    }

    private async Task<HttpResponseMessage> SendRequest(HttpRequestMessage requestMessage)
    {
        try
        {
            using (HttpClient httpClient = new HttpClient())
            {
                 return await httpClient.SendAsync(requestMessage);
            }
        }
        catch (System.Exception e)
        {
            LogManager.Log.Error("HttpsRequest failed: {@error}", e);

            // Failures return null despite the non-nullable type, so callers must check the
            // response for null.
            return null!;
        }
    }

    internal async Task<HttpResponseMessage> SendGetRequest(string url,
        Dictionary<string, string>? queryParams = null, string authToken = "")
    {
        // Null or empty URLs throw ArgumentException before any request is built.
        if (string.IsNullOrEmpty(url))
        {
            throw new ArgumentException("Missing argument for parameter: url");
        }

        var requestMessage = await CreateRequestMessage(url, HttpMethod.Get, queryParams, authToken);

        return await SendRequest(requestMessage);
    }
}
