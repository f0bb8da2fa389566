using System.Text.Json.Nodes;

namespace Autodesk.Inventor.McpFramework.Adp;

/// <summary>
/// Contract for sending one framework telemetry event. The framework composes
/// the event; a sink decides where it goes. The Autodesk Data Platform
/// implementation is <see cref="AdpWaypointSink"/>.
/// </summary>
public interface IMcpTelemetrySink
{
    /// <summary>
    /// Sends one event. <paramref name="waypointName"/> is the event type;
    /// <paramref name="subtype"/> narrows it (e.g. the MCP tool name).
    /// <paramref name="attributes"/> carry per-occurrence dimensions - tool
    /// calls pass the tool name, the call origin, whether the call succeeded,
    /// and how long it took.
    /// </summary>
    void Send(string waypointName, string subtype, Dictionary<string, string> attributes);
}

/// <summary>
/// Identifies which transport an MCP tool call arrived on, so telemetry can
/// separate agent usage from declared automation usage.
/// </summary>
public enum McpCallOrigin
{
    /// <summary>
    /// No origin was established. It's what <see cref="McpCallContext.Current"/>
    /// returns when nothing has entered a transport scope.
    /// </summary>
    Unknown = 0,

    /// <summary>The public MCP server.</summary>
    PublicAgent = 1,

    /// <summary>The public MCP endpoint forwarding a scripted caller's request: the public MCP server.</summary>
    CallerScripted = PublicAgent,

    /// <summary>An extension's transport writing to the add-in's servers for an outside caller: the public MCP server.</summary>
    ExternalTransport = PublicAgent,

    /// <summary>The private MCP server.</summary>
    PrivateAgent = 2,

    /// <summary>Declared automation.</summary>
    Automation = 3,
}

/// <summary>
/// Classifies how an MCP tool call completed, as seen from the framework.
/// </summary>
/// <remarks>
/// Reports only what the JSON-RPC reply itself says.
/// </remarks>
public enum EMcpToolOutcome
{
    /// <summary>The reply's shape could not be identified - typically unparsable JSON.</summary>
    Unknown = 0,

    /// <summary>The reply carried a JSON-RPC <c>result</c> envelope.</summary>
    Success,

    /// <summary>The reply carried a JSON-RPC <c>error</c> envelope.</summary>
    Error,

    /// <summary>The call timed out.</summary>
    Timeout
}

/// <summary>
/// Performs an MCP tool call dispatch. Returns the dispatch task and, through
/// <paramref name="outResult"/>, the JSON-RPC reply.
/// </summary>
public delegate Task McpMessageDispatch(out string outResult);

/// <summary>
/// Ambient MCP call origin for the current asynchronous flow.
/// </summary>
/// <remarks>
/// The listener that owns each inbound transport enters a scope.
/// <see cref="AsyncLocal{T}"/> flows with the async context.
/// </remarks>
public static class McpCallContext
{
    /// <summary>
    /// Each async flow sees its own value, and changes made inside an awaited call do not flow back
    /// to the caller.
    /// </summary>
    private static readonly AsyncLocal<McpCallOrigin> _Origin = new();

    /// <summary>
    /// Origin of the MCP call being handled on the current flow, or
    /// <see cref="McpCallOrigin.Unknown"/> when no transport has entered a
    /// scope.
    /// </summary>
    public static McpCallOrigin Current => _Origin.Value;

    /// <summary>
    /// Declares the origin for a scope and restores the previous origin on
    /// dispose. Scopes nest, so a call arriving while another is already being
    /// handled takes the inner origin for its duration and the outer one again
    /// afterwards.
    /// </summary>
    public static IDisposable Enter(McpCallOrigin origin)
    {
        McpCallOrigin previous = _Origin.Value;
        _Origin.Value = origin;
        return new OriginScope(previous);
    }

    private sealed class OriginScope : IDisposable
    {
        private readonly McpCallOrigin _Previous;
        private bool _Disposed;

        public OriginScope(McpCallOrigin previous) => _Previous = previous;

        public void Dispose()
        {
            // Restores the previous origin once; disposing again does nothing. Scopes should be
            // disposed in reverse order of entry, or an outer origin can be restored too early.
            if (_Disposed)
                return;

            _Disposed = true;
            _Origin.Value = _Previous;
        }
    }
}

/// <summary>
/// Pure parsing and classification of MCP JSON-RPC traffic for telemetry.
/// </summary>
/// <remarks>
/// Static and free of any Inventor COM dependency. Every method is total: a
/// malformed message classifies as "nothing to report" and never throws.
/// </remarks>
public static class McpMessageInspector
{
    private const string TOOLS_CALL = "tools/call";

    /// <summary>
    /// Name of the tool a <c>tools/call</c> request is invoking, or
    /// <see langword="null"/> when the message is not a tool call, the name is
    /// missing, or the payload does not parse.
    /// </summary>
    public static string GetToolCallName(string jsonPayload)
    {
        if (string.IsNullOrWhiteSpace(jsonPayload))
            return null;

        try
        {
            // Batched (array) or scalar JSON returns null, just like a message that does not
            // parse.
            if (JsonNode.Parse(jsonPayload) is not JsonObject message)
                return null;

            // The method name is compared exactly, including case.
            if (!string.Equals(_AsString(message["method"]), TOOLS_CALL, StringComparison.Ordinal))
                return null;

            string name = _AsString((message["params"] as JsonObject)?["name"]);
            return string.IsNullOrEmpty(name) ? null : name;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Classifies a JSON-RPC reply by which envelope it carries.
    /// </summary>
    public static EMcpToolOutcome ClassifyOutcome(string jsonReply)
    {
        if (string.IsNullOrWhiteSpace(jsonReply))
            return EMcpToolOutcome.Unknown;

        try
        {
            if (JsonNode.Parse(jsonReply) is not JsonObject message)
                return EMcpToolOutcome.Unknown;

            // Error is checked before result, so a reply carrying both counts as Error.
            if (message.ContainsKey("error"))
                return EMcpToolOutcome.Error;

            return message.ContainsKey("result") ? EMcpToolOutcome.Success : EMcpToolOutcome.Unknown;
        }
        catch (Exception)
        {
            return EMcpToolOutcome.Unknown;
        }
    }

    /// <summary>
    /// Whether a <c>tools/call</c> reply reports a failure at the tool level.
    /// Returns <see langword="null"/> when the reply does not carry a tool
    /// result, so the caller keeps the envelope-level classification.
    /// </summary>
    /// <remarks>
    /// Tool failures ride inside a <c>result</c> envelope, either as
    /// <c>result.isError:true</c> or in the result JSON
    /// (<c>{"success":false}</c>).
    /// </remarks>
    public static bool? GetToolErrorFlag(string jsonReply)
    {
        if (string.IsNullOrWhiteSpace(jsonReply))
            return null;

        try
        {
            if (JsonNode.Parse(jsonReply) is not JsonObject message)
                return null;

            // Envelope errors are already failures, so there is nothing
            // further to inspect here.
            if (message.ContainsKey("error"))
                return null;

            if (message["result"] is not JsonObject result)
                return null;

            // A non-boolean isError throws and lands in the catch, which returns null.
            if (result["isError"]?.GetValue<bool>() == true)
                return true;

            // Only the first content entry is inspected; a verdict in any later entry is ignored.
            return !_IsResultSuccess(result);
        }
        catch (Exception)
        {
            return null;
        }
    }

    // The enclosed tool payload — content[0].text, a JSON string — carries the
    // tool's own verdict in its success member. A payload that does not parse,
    // or one without a success member, counts as a success.
    private static bool _IsResultSuccess(JsonObject result)
    {
        try
        {
            string text = _AsString(((result["content"] as JsonArray)?[0] as JsonObject)?["text"]);
            JsonNode success = text is null ? null : (JsonNode.Parse(text) as JsonObject)?["success"];
            // A success member that is not a boolean throws and is counted as success.
            return success is null || success.GetValue<bool>();
        }
        catch (Exception)
        {
            return true;
        }
    }

    private static string _AsString(JsonNode node)
    {
        return node is JsonValue value && value.TryGetValue(out string text) ? text : null;
    }
}

/// <summary>
/// Entry point the framework and its transport listeners use to turn MCP tool
/// calls into the ADP event type <c>McpToolExecute</c>, dimensioned
/// by tool name, call origin, outcome, and duration.
/// </summary>
public static class McpAdpTelemetry
{
    /// <summary>
    /// ADP waypoint type - one event per MCP tool call, with the tool name as
    /// its subtype.
    /// </summary>
    public const string WAYPOINT_TOOL_EXECUTE = "WMcpToolExecute";

    private const string ATTR_TOOL_NAME = "AMcpToolName";
    private const string ATTR_CALL_ORIGIN = "AMcpCallOrigin";
    private const string ATTR_SUCCESS = "AMcpSuccess";
    private const string ATTR_DURATION_MS = "AMcpDurationMs";

    private const string LOG_CATEGORY = "McpAdpTelemetry";

    // Upper bound for a tool name sent as the waypoint subtype.
    private const int MAX_TOOL_NAME_LENGTH = 64;
    private const string UNRECOGNIZED_TOOL_NAME = "Unrecognized";

    /// <summary>
    /// Runs one MCP tool-call dispatch and sends a single
    /// <c>McpToolExecute</c> event dimensioned by the call's origin, outcome
    /// and duration.
    /// </summary>
    /// <remarks>
    /// The outcome is taken from the reply returned by the dispatch; a
    /// <see cref="TimeoutException"/> is reported and then rethrown to the
    /// caller. Requests that are not <c>tools/call</c>, and declared
    /// automation calls, resolve to a plain, unmeasured dispatch.
    /// </remarks>
    public static Task MeasureToolCall(string jsonPayload, McpMessageDispatch dispatch, out string outResult)
    {
        // Read before dispatch, because the origin is set by the scope around the transport call.
        McpCallOrigin origin = McpCallContext.Current;

        // Declared automation is not agent usage, and messages without a
        // tool name are not tool calls - so both resolve to a plain,
        // unmeasured dispatch.
        if (origin == McpCallOrigin.Automation)
            return dispatch(out outResult);

        string toolName = McpMessageInspector.GetToolCallName(jsonPayload);
        if (toolName is null)
            return dispatch(out outResult);

        // Duration covers only the synchronous part of dispatch. If the returned task is still
        // running, both the time and the reply classified here reflect the state when dispatch
        // returned, not when the task finishes.
        var stopwatch = System.Diagnostics.Stopwatch.StartNew();
        try
        {
            Task task = dispatch(out outResult);
            stopwatch.Stop();
            // The reply carries the tool's verdict in-band, so classify it
            // rather than reporting every reply as a success.
            bool isSuccess = McpMessageInspector.ClassifyOutcome(outResult) == EMcpToolOutcome.Success &&
                             McpMessageInspector.GetToolErrorFlag(outResult) != true;
            ReportToolCall(toolName, origin, isSuccess, stopwatch.ElapsedMilliseconds);
            return task;
        }
        catch (TimeoutException)
        {
            // Report the timeout and rethrow unchanged so the caller still
            // sees the TimeoutException.
            stopwatch.Stop();
            ReportToolCall(toolName, origin, isSuccess: false, stopwatch.ElapsedMilliseconds);
            throw;
        }
    }

    /// <summary>
    /// Sends one <c>McpToolExecute</c> event for a completed tool call.
    /// </summary>
    /// <remarks>
    /// Public so callers that have already settled a call's outcome can report
    /// it without going through <see cref="MeasureToolCall"/>.
    /// </remarks>
    public static void ReportToolCall(string toolName, McpCallOrigin origin, bool isSuccess, long durationMs)
    {
        // Any exception, including one from the sink, is logged and swallowed, so reporting cannot
        // fail the call it measures.
        try
        {
            if (string.IsNullOrEmpty(toolName))
                return;

            toolName = _SafeToolName(toolName);

            // The dimensions ride on the event as CIP attributes alongside the
            // waypoint name and subtype.
            var attributes = new Dictionary<string, string>
            {
                [ATTR_TOOL_NAME] = toolName,
                [ATTR_CALL_ORIGIN] = origin.ToString(),
                [ATTR_SUCCESS] = isSuccess ? "True" : "False",
                [ATTR_DURATION_MS] =
                    durationMs.ToString(System.Globalization.CultureInfo.InvariantCulture),
            };

            // Setting Sink to null turns telemetry off without error.
            Sink?.Send(WAYPOINT_TOOL_EXECUTE, toolName, attributes);
        }
        catch (Exception ex)
        {
            // Telemetry must never break a tool call.
            LoggerService.Error(LOG_CATEGORY, $"Could not report MCP tool telemetry for '{toolName}': {ex}");
        }
    }

    /// <summary>
    /// Names longer than 64 characters, or holding any other character such as a space or a
    /// non-ASCII letter, become "Unrecognized". This keeps subtypes bounded and keeps quotes out of
    /// the waypoint text.
    /// </summary>
    private static string _SafeToolName(string toolName)
    {
        // Length cap (MAX_TOOL_NAME_LENGTH) bounds the subtype.
        if (toolName.Length > MAX_TOOL_NAME_LENGTH)
            return UNRECOGNIZED_TOOL_NAME;

        // Only ASCII letters, digits, '_', '.' and '-' are accepted in the
        // subtype.
        foreach (char character in toolName)
        {
            if (!char.IsAsciiLetterOrDigit(character) &&
                character != '_' && character != '.' && character != '-')
                return UNRECOGNIZED_TOOL_NAME;
        }

        return toolName;
    }

    private static IMcpTelemetrySink _Sink = new AdpWaypointSink();

    /// <summary>
    /// Receiver of every framework telemetry event. Defaults to
    /// <see cref="AdpWaypointSink"/>; settable so a host can replace or
    /// suppress the stream.
    /// </summary>
    public static IMcpTelemetrySink Sink
    {
        get => _Sink;
        set => _Sink = value;
    }
}
