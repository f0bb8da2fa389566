/*
 * Builds a WIP data client for the server that the login reports, then wraps it in a
 * WipServiceConnection. It follows the same path as the derivative factory: ServerSettings
 * supplies the URI, a fresh ServiceCollection registers default-named options, and IAuthentication
 * backs the token callbacks. It also adds a pipeline modifier that puts a concurrency-limiting
 * handler at the front of each client pipeline.
 */
using Autodesk.DriveTranslation.Authentication;
using Autodesk.Extensions;
using Autodesk.Http.Pipeline;
using Autodesk.WipDm.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;
using System.Net;

namespace Autodesk.DriveTranslation.RemoteServices {
    static class WipConnectionFactory {
        public static WipServiceConnection Create(IAuthentication authentication) {
            var wipServiceUri = new Uri(ServerSettings.GetWipServerPath(authentication.GetServerType()));

            var wip = CreateWipDmClient(authentication, wipServiceUri);
            return new WipServiceConnection(wip);
        }

        private static IWipDmClient CreateWipDmClient(IAuthentication authentication, Uri wipServiceUri) {
            var services = new ServiceCollection();
            // The options delegate runs only when the provider first resolves the options, using
            // the captured authentication and URI.
            _ = services.AddSingleton<IConfigureOptions<WipDmThreeLeggedOptions>>(serviceProvider =>
                    new ConfigureNamedOptions<WipDmThreeLeggedOptions>(Options.DefaultName, options => {
                        Check.IsNotNull(options, nameof(options));
                        Check.IsNotNull(authentication, nameof(authentication));
                        ConfigureOptions(options, authentication, wipServiceUri);
                    })
                );

            _ = services.AddWipDmClientThreeLegged();
            return services.BuildServiceProvider().GetRequiredService<IWipDmClient>();
        }

        private static void ConfigureOptions(WipDmThreeLeggedOptions options, IAuthentication tokenProvider, Uri wipServiceUri) {
            Check.IsNotNull(options, nameof(options));
            Check.IsNotNull(tokenProvider, nameof(tokenProvider));

            options.RestClientOptions = CommonRestClientOptions.CreateRestClientOptions(wipServiceUri);
            // The modifier is added after RestClientOptions is assigned, so it goes onto the new
            // options object.
            options.RestClientOptions.PipelineModifiers.Add(ModifyPipeline);
            options.Retries = 6;

            // Not overriding desktop retry behavior.

            options.DesktopTokenProvider = (CancellationToken) => System.Threading.Tasks.Task.FromResult(tokenProvider.GetBearerToken(false));
            // After an invalidation, the next token request goes through GetBearerToken(false),
            // which does not refresh again.
            options.DesktopTokenInvalidate = () => tokenProvider.RefreshOAuth2Token(synchronous: true);

            void ModifyPipeline(IRestClientPipeline pipeline, IServiceProvider sp) {
                // The concurrency limit is read from ServicePointManager.DefaultConnectionLimit
                // when the pipeline is built, so a later change to that setting does not affect a
                // pipeline that already exists.
                var handler = new ConcurrencyControlHandler(ServicePointManager.DefaultConnectionLimit);
                // Because this handler is added first, it sits ahead of the handlers already in
                // the pipeline.
                pipeline.AddHandlerFirst(handler);
            }
        }
    }
}
