/*
 * Builds a model-derivative client for the server that the login reports, then wraps it in a
 * DerivativesServiceConnection. Create reads the server type from IAuthentication, and
 * ServerSettings turns it into a base URI. A fresh ServiceCollection then registers a
 * default-named options setup and the three-legged client. The token callbacks in those options
 * call back into the same IAuthentication for each token request.
 */
using Autodesk.Derivatives.Client;
using Autodesk.DriveTranslation.Authentication;
using Autodesk.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;



namespace Autodesk.DriveTranslation.RemoteServices {
    static class DerivativeConnectionFactory {
        const string _serviceName = "Derivative";

        public static DerivativesServiceConnection Create(IAuthentication authentication) {
            // Server types with no entry in ServerSettings, such as Development or Unknown,
            // resolve to the staging path.
            var wipServiceUri = new Uri(ServerSettings.GetDerivativeServerPath(authentication.GetServerType()));

            var dsClient = CreateDeriviativeClient(authentication, wipServiceUri);
            return new DerivativesServiceConnection(dsClient);
        }

        private static IDerivativesClient CreateDeriviativeClient(IAuthentication authentication, Uri derivativeServiceUri) {
            var services = new ServiceCollection();
            // The options delegate captures authentication and the URI, and it runs only when the
            // provider first resolves the options, not at this point.
            _ = services.AddSingleton<IConfigureOptions<DerivativesThreeLeggedOptions>>(serviceProvider =>
                    new ConfigureNamedOptions<DerivativesThreeLeggedOptions>(Options.DefaultName, options => {
                        Check.IsNotNull(options, nameof(options));
                        Check.IsNotNull(authentication, nameof(authentication));
                        ConfigureOptions(options, authentication, derivativeServiceUri);
                    })
                );

            _ = services.AddDerivativesClientThreeLegged();
            return services.BuildServiceProvider().GetRequiredService<IDerivativesClient>();
        }

        private static void ConfigureOptions(DerivativesThreeLeggedOptions options, IAuthentication tokenProvider, Uri derivativeServiceUri) {
            Check.IsNotNull(options, nameof(options));
            Check.IsNotNull(tokenProvider, nameof(tokenProvider));
           
            options.RestClientOptions = CommonRestClientOptions.CreateRestClientOptions(derivativeServiceUri);
            // Six retries are set for this client.
            options.Retries = 6;

            // Not overriding desktop retry behavior.

            options.DesktopTokenProvider = (CancellationToken) => System.Threading.Tasks.Task.FromResult(tokenProvider.GetBearerToken(false));
            // After an invalidation, the token provider above fetches the token with
            // GetBearerToken(false), so any refresh happens in this callback and not in the
            // provider.
            options.DesktopTokenInvalidate = () => tokenProvider.RefreshOAuth2Token(synchronous: true);

        }
    }
}
