using Autodesk.Http;
using Autodesk.Http.Pipeline;
using System;
using System.Net;

namespace Autodesk.DriveTranslation.RemoteServices
{
    internal static class CommonRestClientOptions
    {
        public static RestClientOptions CreateRestClientOptions(Uri serviceUri)
        {
            var restClientOptions = new RestClientOptions();
            restClientOptions.Host = new UriFragment
            {
                Scheme = serviceUri.Scheme,
                Host = serviceUri.Host,
                Path = serviceUri.PathAndQuery,
            };

            // This limit applies to this client, while the handler below uses the process-wide
            // ServicePointManager default.
            restClientOptions.ConnectionLimit = 4;          //4 for default http client
            restClientOptions.UseProxy = true;
            restClientOptions.Authorization = new AuthorizationOptions();
            // Per-request timeout, separate from the two-hour polling limit.
            restClientOptions.Timeout = TimeSpan.FromSeconds(100);

            restClientOptions.PipelineModifiers.Add((pipeline, sp) =>
            {
                // Need to add the connection max in a async-safe limited use handler, instead of
                // as a static in ServicePointManager.  (see DevPortal DP-2781)
                var concurrencyControlHandler = new ConcurrencyControlHandler(ServicePointManager.DefaultConnectionLimit);
                // The handler is added first so it limits concurrency before any other handler
                // runs.
                pipeline.AddHandlerFirst(concurrencyControlHandler);
            });

            return restClientOptions;
        }
    }
}
