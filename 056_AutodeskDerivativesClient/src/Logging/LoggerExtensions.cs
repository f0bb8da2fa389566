/*
 * Logs debug messages under a LogId by building an EventId from its id and name;
 * LoggingIdAttribute passes one shared constant plus its string argument to EventIdAttribute for
 * every id it marks.
 */
using Autodesk.Extensions;
using Microsoft.Extensions.Logging;

namespace Autodesk.Derivatives.Client.Logging
{
    public static class LoggerExtensions
    {
        public static void LogDebug(this ILogger logger, LogId id, string message, params object[] args)
        {
            Extensions.Check.IsNotNull(logger, nameof(logger));

            logger.LogDebug(new EventId(id.GetId(), id.GetName()), message, args);
        }
    }

    public class LoggingIdAttribute : EventIdAttribute
    {
        public static readonly int DerivativesId = 312495763;

        public LoggingIdAttribute(string value) : base(DerivativesId, value)
        {
        }
    }
}
