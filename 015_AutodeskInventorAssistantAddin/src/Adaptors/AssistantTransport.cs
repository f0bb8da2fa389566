using Autodesk.ADPDesktopSDK;

using System.Collections.Concurrent;
using Autodesk.Inventor.Mcp.Interfaces;
using Autodesk.Inventor.Mcp.Utilities;

namespace Autodesk.Inventor.AssistantAddin.Adaptors;

/// <summary>
/// Assistant transport implementation that provides asynchronous message transport between the McpServer and Assistant client.
/// </summary>
internal class AssistantTransport : InvTransport
{
    /// <summary>
    /// With a non-empty id this blocks the calling thread until SendMessageAsync receives a message
    /// with the same id, and the returned task is already complete. Cancellation surfaces as
    /// TimeoutException; an empty or null id returns at once with a null reply.
    /// </summary>
    public Task WriteMessageAsync(string messageId, string JsonMessage, out string? jsonReplyMessage, CancellationToken cancellationToken = default)
    {
        LoggerService.Trace(nameof(AssistantTransport), $"WriteMessageAsync - MessageId: {messageId ?? "null"}");
        // The reply's waiter is registered before the message is written, so a reply that comes
        // back at once finds it. The base write is started and not awaited.
        MessageContext? pending = string.IsNullOrEmpty(messageId) ? null : MessageContext.Register(messageId);
        base.WriteMessageAsync(JsonMessage, cancellationToken);

        if (!string.IsNullOrEmpty(messageId))
        {
            LoggerService.Trace(nameof(AssistantTransport), $"Waiting for synchronous reply - MessageId: {messageId}");
            jsonReplyMessage = MessageContext.WaitForReply(pending!, cancellationToken);
            
            if (jsonReplyMessage is null)
            {
                LoggerService.Error(nameof(AssistantTransport), $"Timeout waiting for reply message for Id {messageId}");
                // A null reply only comes from cancellation here, since _WaitForReply returns null
                // on OperationCanceledException.
                throw new TimeoutException($"Timeout waiting for reply message for Id {messageId}");
            }
            
            LoggerService.Trace(nameof(AssistantTransport), $"Received synchronous reply - MessageId: {messageId}");
            return Task.CompletedTask;
        }

        LoggerService.Trace(nameof(AssistantTransport), "Asynchronous message, no reply expected");
        jsonReplyMessage = null;
        return Task.CompletedTask;
    }

    public override Task SendMessageAsync(string JsonMessage, CancellationToken cancellationToken = default)
    {
        // Truncate long messages for cleaner logging
        string truncatedMessage = JsonMessage?.Length > 200 ? JsonMessage.Substring(0, 200) + "..." : JsonMessage;
        LoggerService.Trace(nameof(AssistantTransport), $"SendMessageAsync: {truncatedMessage}");
        
        JsonValue jsonMsg = JsonValue.FromJsonString(JsonMessage);
        
        // Check if the message has an id.
        // If it doesn't have an Id its not a reply and needs to be sent to the UI side of the
        // Assistant via notification.
        string? messageId = AssistantUtil.ExtractId(jsonMsg);

        // Messages with an id are never forwarded to the panel; they only release a waiting
        // request.
        if (messageId is null)
        {
            // This is a notification due to the absence of an Id
            // for the message. Pass it along to the client via UI notification
            LoggerService.Trace(nameof(AssistantTransport), "Sending notification message to UI");
            _NotifyAssistant(jsonMsg);
        }
        else
        {
            // This is a reply message because it has an Id. Set the saved reply for the message
            // so the waiting request receives it.
            LoggerService.Trace(nameof(AssistantTransport), $"Setting reply for MessageId: {messageId}");
            // The result is ignored: a reply whose id has no waiter is discarded silently.
            MessageContext.SetReply(messageId, JsonMessage!);
        }
        return Task.CompletedTask;
    }

     /// <summary>
    /// Sends a message to the Assistant UI using the AssistantSDK.
    /// </summary>
    /// <param name="message">The message to be sent to the UI.</param>
    private static void _NotifyAssistant(JsonValue message)
    {
        // Send the notification to the Assistant UI
        JsonValue? _ = null;
        AssistantSDK.SendMessageToUI(AssistantContext.PanelId, "mcpmessage", message, out _);
    }

    /// <summary>
    /// Message context for handling synchronous wait
    /// for replies to messages sent to the back-end, and providing
    /// the reply when it arrives via the UI callback gateway.
    /// </summary>
    internal class MessageContext : IDisposable
    {
        /// <summary>
        /// The reply is stored before the event is set so the waiter never reads a stale null.
        /// </summary>
        private void _SetReply(string reply)
        {
            _MessageReply = reply;
            _MessageEvent.Set();
        }

        private string? _WaitForReply(CancellationToken token)
        {
            try
            {
                _MessageEvent.Wait(token);
                return _MessageReply;
            }
            catch (OperationCanceledException)
            {
                return null;
            }
        }

        public void Dispose()
        {
            _MessageEvent.Dispose();
            _MessageReply = null;
        }
        
        public static MessageContext Register(string messageId)
        {
            MessageContext context = new();
            // The indexer overwrites, so a second wait on the same id replaces the first,
            // which can then be released only by cancellation.
            _PendingMessages[messageId] = context;
            return context;
        }

        public static string? WaitForReply(MessageContext context, CancellationToken token)
        {
            // The context is disposed when the wait ends; on cancellation its entry stays in
            // _PendingMessages until a reply with that id arrives, and SetReply would then hit the
            // disposed event.
            using (context)
            {
                return context._WaitForReply(token);
            }
        }

        public static bool SetReply(string messageId, string reply)
        {
            // TryRemove ensures each pending context is signalled at most once, even with
            // concurrent replies.
            if (_PendingMessages.TryRemove(messageId, out MessageContext? context))
            {
                context._SetReply(reply);
                return true;
            }
            return false;
        }
        
        private static ConcurrentDictionary<string, MessageContext> _PendingMessages = new();
        private System.Threading.ManualResetEventSlim _MessageEvent = new(false);
        private string? _MessageReply;
    }
}
