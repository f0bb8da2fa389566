/*
 * Bridges string-based JSON-RPC traffic and the MCP transport base. Incoming JSON text is parsed
 * into a JsonRpcMessage and handed to the base transport as a received message. Outgoing messages
 * are serialized to one compact string and forwarded to the InvTransport together with their id.
 * The transport is marked connected as soon as it is constructed.
 */
using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Protocol;
using Autodesk.Inventor.McpFramework;

namespace Autodesk.iLogic.Mcp.Transport;

internal class StringTransport : TransportBase, IStringTransport, IDisposable
{
    /// <summary>
    /// Shared by all instances and used only for outgoing messages: relaxed escaping leaves
    /// non-ASCII characters unescaped, and no indentation keeps each message on one line.
    /// </summary>
    private static JsonSerializerOptions m_mcpJsonOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        PropertyNameCaseInsensitive = true,
        WriteIndented = false
    };

    private InvTransport m_InvTransport;

    public StringTransport(
        string name,
        InvTransport invTransport,
        Microsoft.Extensions.Logging.ILoggerFactory loggerFactory = null) : base(name, LoggerServiceFactory.Instance)
    {
        m_InvTransport = invTransport ?? throw new ArgumentNullException(nameof(invTransport));
        // The transport is marked connected here, without waiting on the InvTransport.
        SetConnected();
    }

    /// <see cref="IStringTransport"/>
    public Task WriteMessageAsync(string jsonMessage, CancellationToken cancellationToken = default)
    {
        // Parsing uses the serializer defaults rather than m_mcpJsonOptions, and malformed text
        // throws before anything is logged.
        var msg = JsonSerializer.Deserialize<JsonRpcMessage>(jsonMessage);
        LoggerService.Get("StringTransport").LogTrace("WriteMessageAsync() {jsonMessage}", jsonMessage);
        return base.WriteMessageAsync(msg, cancellationToken);
    }

    /// <inheritdoc/>
    public override Task SendMessageAsync(JsonRpcMessage message, CancellationToken cancellationToken = default)
    {
        var strMessage = JsonSerializer.Serialize(message, m_mcpJsonOptions);

        LoggerService.Get("StringTransport").LogTrace("SendMessageAsync() {strMessage}", strMessage);

        // find the message ID for pendingOperations
        string messageId = null;
        if (message is JsonRpcRequest req)
        {
            messageId = req.Id.ToString();
        }
        else if (message is JsonRpcResponse resp)
        {
            messageId = resp.Id.ToString();
        }
        else if (message is JsonRpcError err)
        {
            messageId = err.Id.ToString();
        }

        return m_InvTransport.SendMessageAsync(messageId, strMessage, cancellationToken);
    }

    /// <inheritdoc/>
    public override ValueTask DisposeAsync()
    {
        LoggerService.Get("StringTransport").LogError("DisposeAsync method is not implemented");
        throw new NotImplementedException();
    }

    /// <summary>
    /// Only drops the reference; the InvTransport itself is not disposed here.
    /// </summary>
    public void Dispose()
    {
        if (m_InvTransport != null)
        {
            m_InvTransport = null;
        }
    }
}
