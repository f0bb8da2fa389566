/*
 * Extension methods that start a fluent request tagged with a LogId. The longer overload first
 * writes a debug entry scoped to the caller's location and then delegates to the shorter one,
 * which converts the id to a string through LoggingIdAttribute and passes it to the client's own
 * BuildRequest.
 */
using Autodesk.Http.Fluent;
using Autodesk.Extensions.Logging;
using Microsoft.Extensions.Logging;

namespace Autodesk.Derivatives.Client.Logging
{
    public static class FluentExtensions
    {
        public static ISelectMethod BuildRequest(
            this IExtendableFluentRestClient client,
            LogId id)
        {
            Extensions.Check.IsNotNull(client, "client");

            return client.BuildRequest(id.ToString<LoggingIdAttribute>());
        }

        public static ISelectMethod BuildRequest(
            this IExtendableFluentRestClient client,
            CallerLocation callerLocation,
            ILogger logger,
            LogId logId,
            string logMessageTemplate,
            params object[] logArgs)
        {
            Extensions.Check.IsNotNull(client, "client");
            Extensions.Check.IsNotNull(callerLocation, "callerLocation");

            logger.WithScope(callerLocation).LogDebug(logId, logMessageTemplate, logArgs);

            return BuildRequest(client, logId);
        }
    }
}
