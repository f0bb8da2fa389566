/*
 * Configuration objects for Derivatives clients: a shared base holds REST options, retry settings
 * and a circuit breaker config, and two subclasses add the pieces for two-legged OAuth2 (pipeline
 * options) or three-legged desktop use (caller-supplied token callbacks).
 */
using System;
using Newtonsoft.Json;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Autodesk.Http.CircuitBreaker;
using Autodesk.Http.Pipeline.Steps;

namespace Autodesk.Derivatives.Client
{
    public abstract class DerivativesSharedOptions
    {
        public RestClientOptions RestClientOptions { get; set; } = new RestClientOptions();

        public int Retries { get; set; } = 3;

        public bool RetryAfter { get; set; } = true;

        protected DerivativesSharedOptions()
        {
            // Defaults to a 15-second break, a 0.6 failure threshold, a 16-call minimum throughput
            // and a 13-second sampling window; the setter lets callers replace the whole config.
            CircuitBreaker = new CircuitBreakerConfig
            {
                DurationOfBreak = TimeSpan.FromSeconds(15),
                FailureThreshold = 0.6,
                MinimumThroughput = 16,
                Name = "IDerivativesClient-CircuitBreaker",
                SamplingWindow = TimeSpan.FromSeconds(13)
            };
        }

        public CircuitBreakerConfig CircuitBreaker { get; set; }
    }

    public class DerivativesTwoLeggedOptions : DerivativesSharedOptions
    {
        public PipelineOptions OAuth2Options { get; set; } = new PipelineOptions();
    }

    public class DerivativesThreeLeggedOptions : DerivativesSharedOptions
    {
        public Func<CancellationToken, Task<string>> DesktopTokenProvider { get; set; }
        public Action DesktopTokenInvalidate { get; set; }
    }
}
