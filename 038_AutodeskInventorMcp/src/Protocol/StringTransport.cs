/*
 * Bridges MCP messages between JSON text and the SDK's JsonRpcMessage objects over an
 * InvTransport. Incoming text enters through WriteMessageAsync, which parses it, pulls an optional
 * conversation id out of request or notification params for UploadUtil, and hands the parsed
 * message to the base transport. Outgoing messages leave through SendMessageAsync, which
 * serializes them with the shared options and forwards the text, with its request id, to
 * InvTransport. The transport counts as connected from construction, and disposing drops the
 * InvTransport reference.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.Mcp.Utilities;
using ModelContextProtocol.Protocol;
using System.Text.Json;
using System.Text.Encodings.Web;
using Microsoft.Extensions.Logging;
using System.Text.Json.Nodes;

namespace Autodesk.Inventor.Mcp.Protocol
{
    internal class StringTransport : TransportBase, IStringTransport, IDisposable
    {
        // We need specific options for this because there are some custom types
        // that need to be serialized properly for the MCP protocol.
        private static JsonSerializerOptions m_mcpJsonOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            PropertyNameCaseInsensitive = true,
            WriteIndented = false // Important for stdio transport message boundaries
        };
        /// <summary>
        /// Nullable so Dispose can clear it; the constructor always sets it to a non-null value or
        /// throws.
        /// </summary>
        private InvTransport? m_InvTransport;

        public StringTransport(string name, InvTransport invTransport, ILoggerFactory? loggerFactory = null) :  base(name, LoggerServiceFactory.Instance)
        {
            m_InvTransport = invTransport ?? throw new ArgumentNullException(nameof(invTransport));
            // Marks the transport connected as soon as it is built, so the base transport treats
            // it as open before any message arrives.
            SetConnected();
        }

        public Task WriteMessageAsync(string jsonMessage, CancellationToken cancellationToken = default)
        {
            // The options match property names case-insensitively, so a "Method" key binds the
            // same as "method".
            JsonRpcMessage message = JsonSerializer.Deserialize<JsonRpcMessage>(jsonMessage, m_mcpJsonOptions)!;

            // The id is set before the message is passed on; a message without one sets
            // string.Empty.
            UploadUtil.SetConversationId(ExtractConversationId(message));

            LoggerService.Get("StringTransport").LogTrace("WriteMessageAsync() {jsonMessage}", jsonMessage);
            return base.WriteMessageAsync(message, cancellationToken);
        }

        public override Task SendMessageAsync(JsonRpcMessage message, CancellationToken cancellationToken = default)
        {
            string strMessage = JsonSerializer.Serialize(message, m_mcpJsonOptions);
            LoggerService.Get("StringTransport").LogTrace("SendMessageAsync() {strMessage}", strMessage);

            // Only requests, responses and errors carry an id, which is sent as text, so a request
            // with Id 7 sends "7". Notifications leave requestId null, and InvTransport receives
            // null for them.
            string? requestId = null;
            if (message is JsonRpcRequest request)
                requestId = request.Id.ToString();
            else if (message is JsonRpcResponse res)
                requestId = res.Id.ToString();
            else if (message is JsonRpcError err)
                requestId = err.Id.ToString();

            return m_InvTransport!.SendMessageAsync(requestId, strMessage, cancellationToken);
        }

        public override ValueTask DisposeAsync()
        {
            // There is no asynchronous work to await, so the synchronous Dispose runs and a
            // completed ValueTask is returned.
            Dispose();
            return default;
        }

        public void Dispose()
        {
            if (m_InvTransport != null)
            {
                m_InvTransport = null;
            }
        }

        /// <summary>
        /// Looks in params[container].autodesk_assistant_context.conversation.id for each name in
        /// Consts.MCP_CONVERSATION_ID_CONTAINERS, in list order, and returns the first non-blank
        /// string, trimmed. For example, an id of " c-42 " under the first listed container yields
        /// "c-42". Any level that is missing or not an object skips that container, and
        /// string.Empty comes back when none matches.
        /// </summary>
        private static string ExtractConversationId(JsonRpcMessage message)
        {
            // Extract conversationId from request/notification params if present
            JsonNode? parameters = message switch
            {
                JsonRpcRequest request => request.Params,
                JsonRpcNotification notification => notification.Params,
                _ => null
            };

            // Responses, errors and params given as an array have no object to search.
            if (parameters is not JsonObject paramsObj)
                return string.Empty;

            var containers = Consts.MCP_CONVERSATION_ID_CONTAINERS;

            foreach (var container in containers)
            {
                if (paramsObj[container] is not JsonObject meta)
                    continue;

                if (meta["autodesk_assistant_context"] is not JsonObject autodeskCtx)
                    continue;

                if (autodeskCtx["conversation"] is not JsonObject conversation)
                    continue;

                // TryGetValue<string> fails for a numeric or boolean id, so only a string id
                // counts.
                if (conversation["id"] is JsonValue idVal &&
                    idVal.TryGetValue<string>(out var id) &&
                    !string.IsNullOrWhiteSpace(id))
                {
                    return id.Trim();
                }
            }

            return string.Empty;
        }
    }
}
