/*
 * Sends a text prompt to another add-in by firing an Inventor client operation event, and reports
 * the outcome as an AssistantQueryResult. Callers use the single Instance. Initialize must be
 * given the application before TryDispatchQuery; after Uninitialize, dispatches fail with the
 * not-available message. The prompt, a fresh request id and a source tag travel in a NameValueMap.
 * A handler can write an Error entry into that same map, which turns the result into a failure.
 */
namespace iLogic.Security;

using Inventor;
using System;

internal sealed class AssistantQueryClient
{
    // Stable add-in client id (or your own client id)
    private const string ClientId = "iLogic.RuleAppraisal";
    private const string SourceValue = "iLogic.RuleAppraisal";

    // Operation IDs
    private const string QueryOperation = "AA_PushQuery";

    // Event timing passed with the query
    private const EventTimingEnum QueryTiming = (EventTimingEnum)4097;

    // Context keys
    private const string PromptContextKey = "Prompt";
    private const string SourceContextKey = "Source";
    private const string RequestIdContextKey = "RequestId";
    private const string ErrorContextKey = "Error";

    private Application _application;

    private AssistantQueryClient() { }

    /// <summary>Store Inventor.Application for COM boundary calls (UIA is not used).</summary>
    internal void Initialize(Application inventorApplication)
    {
        _application = inventorApplication;
    }

    internal void Uninitialize()
    {
        _application = null;
    }

    /// <summary>
    /// Never throws. A null application, blank prompt, missing event object, handler-reported error
    /// or exception each becomes Success = false with a message.
    /// </summary>
    internal AssistantQueryResult TryDispatchQuery(string prompt)
    {
        if (_application == null)
            return new AssistantQueryResult { Success = false, Error = SecurityResources.RuleAppraisalInventorNotAvailable };

        if (string.IsNullOrWhiteSpace(prompt))
            return new AssistantQueryResult { Success = false, Error = SecurityResources.RuleAppraisalNothingToSend };

        var events = _application.ClientOperationEvents;
        if (events == null)
            return new AssistantQueryResult { Success = false, Error = SecurityResources.RuleAppraisalQueryFailed };

        try
        {
            // The "D" format yields the hyphenated 36-character form, one new id per dispatch.
            var requestId = Guid.NewGuid().ToString("D");

            var context = _application.TransientObjects.CreateNameValueMap();
            context.Add(PromptContextKey, prompt);
            context.Add(RequestIdContextKey, requestId);
            context.Add(SourceContextKey, SourceValue);

            // The returned handling code is discarded; only the map's contents decide the outcome.
            events.FireOnClientOperation(
                ClientId,
                QueryOperation,
                QueryTiming,
                context,
                out HandlingCodeEnum _);

            // An absent or empty Error value counts as success.
            var errorMessage = GetContextString(context, ErrorContextKey);
            if (!string.IsNullOrEmpty(errorMessage))
                return new AssistantQueryResult { Success = false, Error = errorMessage };

            return new AssistantQueryResult { Success = true };
        }
        catch (Exception ex)
        {
            return new AssistantQueryResult { Success = false, Error = ex.Message };
        }
    }


    /// <summary>
    /// Returns null for a null map, an empty key, a missing entry, or any exception thrown by the
    /// lookup.
    /// </summary>
    private static string GetContextString(NameValueMap context, string key)
    {
        if (context == null || string.IsNullOrEmpty(key)) return null;
        try
        {
            return context.Value[key]?.ToString();
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// With the constructor private, this is the only instance.
    /// </summary>
    internal static AssistantQueryClient Instance { get; } = new();
}
