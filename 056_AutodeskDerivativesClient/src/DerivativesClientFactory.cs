/*
 * Builds IDerivativesClient instances on an OAuth2 client factory base: CreateBare takes a
 * RestClientOptions and a pipeline builder, turns them into a fluent REST client and wraps it in a
 * DerivativesClient with its own typed logger.
 */
using Autodesk.Http;
using Autodesk.Http.Fluent;
using Autodesk.Http.DevPortal;
using Microsoft.Extensions.Logging;
using System;
using Autodesk.Extensions;

namespace Autodesk.Derivatives.Client
{
    public class DerivativesClientFactory : OAuth2ClientFactoryBase<IDerivativesClient>, IDerivativesClientFactory
    {
        private readonly IFluentRestClientFactory _fluentRestClientFactory;
        private readonly ILoggerFactory _loggerFactory;
        public DerivativesClientFactory(
            IServiceProvider serviceProvider,
            IFluentRestClientFactory fluentRestClientFactory,
            ILoggerFactory loggerFactory) : base(serviceProvider, false)
        {
            // Both dependencies are null-checked before they are stored, so a missing one fails at
            // construction rather than on the first CreateBare call.
            Check.IsNotNull(loggerFactory, "loggerFactory");
            Check.IsNotNull(fluentRestClientFactory, "fluentRestClientFactory");

            _fluentRestClientFactory = fluentRestClientFactory;
            _loggerFactory = loggerFactory;
        }

        public override IDerivativesClient CreateBare(RestClientOptions options, Http.Pipeline.IRestClientPipelineBuilder builder)
        {
            return new DerivativesClient(_fluentRestClientFactory.Create(builder, options), _loggerFactory.CreateLogger<DerivativesClient>());
        }
    }
}
