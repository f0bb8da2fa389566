/*
 * Holds one process-wide dependency-injection provider, built once in the static constructor, from
 * which ConfigService resolves its services.
 */
using Microsoft.Extensions.DependencyInjection;
using SentimentSDK.EngagementConfigurationService.Services;
using SentimentSDK.WebUtils;

namespace SentimentSDK.EngagementConfigurationService
{
    internal static class ServiceContainer
    {
        private static readonly ServiceProvider serviceProvider;

        static ServiceContainer()
        {
            serviceProvider = LoadServices(new ServiceCollection());
        }

        internal static ServiceProvider LoadServices(IServiceCollection serviceCollection)
        {
            // Null only during the static constructor's own call, so any later call returns the
            // existing provider and ignores the passed collection.
            if (serviceProvider != null)
            {
                return serviceProvider;
            }

            // HttpClientWrapper is shared as a singleton; each Get of a service builds a new
            // instance around it.
            return serviceCollection
                .AddSingleton<HttpClientWrapper>()
                .AddTransient<EngagementService>()
                .AddTransient<ProductKeyService>()
                .BuildServiceProvider();
        }

        internal static T Get<T>()
        {
            return serviceProvider.GetService<T>();
        }
    }
}
