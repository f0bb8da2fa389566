using System.Collections.Concurrent;

namespace Autodesk.Inventor.McpFramework;

/// <summary>
/// Sends messages to the underlying transport and pairs each reply with the request waiting on the
/// same message id.
/// </summary>
public class InvTransport : IDisposable
{
    /// <summary>
    /// Set by InvMcpFramework.Initialize; while it is null, notifications go nowhere.
    /// </summary>
    public static Func<string, string> SendMessageToUI { get; internal set; }

    public IStringTransport ActualTransport { get; set; }

    public Task WriteMessageAsync(string messageId, string jsonMessage, out string jsonReplyMessage,
                                            System.Threading.CancellationToken cancellationToken = default)
    {
        LoggerService.Trace(nameof(InvTransport), $"WriteMessageAsync - MessageId: {messageId ?? "null"}");

        // The reply's waiter is registered before the message is written: the server may answer before this thread
        // waits, and a reply with no waiter is dropped.
        MessageContext pending = string.IsNullOrEmpty(messageId) ? null : MessageContext.Register(messageId);

        // Write the message to the actual transport
        Task write = _WriteMessageAsync(jsonMessage, cancellationToken);

        // If no messageId is required, skip waiting
        if (!string.IsNullOrEmpty(messageId))
        {
            LoggerService.Trace(nameof(InvTransport), $"Waiting for synchronous reply - MessageId: {messageId}");
            // A write that fails ends the wait, since no reply can come for it.
            write.ContinueWith(_ => MessageContext.SetReply(messageId, null), TaskContinuationOptions.OnlyOnFaulted);
            // Blocks the calling thread until SendMessageAsync delivers a reply with this id, the
            // write fails or the token is cancelled; there is no separate timeout.
            jsonReplyMessage = MessageContext.WaitForReply(pending, cancellationToken);

            // Handle a failed write, timeout or cancellation
            if (jsonReplyMessage == null)
            {
                // The failed write's task is returned, so the caller sees its error.
                if (write.IsFaulted)
                {
                    return write;
                }
                LoggerService.Error(nameof(InvTransport), "Timeout waiting for reply message for Id " + messageId);
                // A null reply here comes from cancellation, which is reported as a
                // TimeoutException.
                throw new TimeoutException("Timeout waiting for reply message for Id " + messageId);
            }
            LoggerService.Trace(nameof(InvTransport), $"Received synchronous reply - MessageId: {messageId}");
            return Task.CompletedTask;
        }

        LoggerService.Trace(nameof(InvTransport), "Asynchronous message, no reply expected");
        jsonReplyMessage = null;
        return write;
    }

    /// <summary>
    /// One wait handle per outstanding request id, registered in a shared table until the reply
    /// arrives.
    /// </summary>
    internal class MessageContext : IDisposable
    {
        private static ConcurrentDictionary<string, MessageContext> _PendingMessages = new();
        private System.Threading.ManualResetEventSlim _MessageEvent = new(false);
        private string _MessageReply;

        void _SetReply(string reply)
        {
            _MessageReply = reply;
            _MessageEvent.Set();
        }

        private string _WaitForReply(System.Threading.CancellationToken token)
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
            MessageContext msgCtx = new();
            // Registering a duplicate id replaces the earlier waiter, which then never
            // receives its reply.
            _PendingMessages[messageId] = msgCtx;
            return msgCtx;
        }

        public static string WaitForReply(MessageContext msgCtx, System.Threading.CancellationToken token)
        {
            using (msgCtx)
            {
                // After cancellation the entry stays in the table holding a disposed context, so a
                // late SetReply on it would throw.
                return msgCtx._WaitForReply(token);
            }
        }

        public static bool SetReply(string messageId, string reply)
        {
            // TryRemove lets only the first reply for an id through; later replies return false.
            if (_PendingMessages.TryRemove(messageId, out MessageContext context))
            {
                context._SetReply(reply);
                return true;
            }
            return false;
        }
    }

    protected Task _WriteMessageAsync(string jsonMessage, System.Threading.CancellationToken cancellationToken = default)
    {
        return ActualTransport.WriteMessageAsync(jsonMessage, cancellationToken);
    }

    public Task SendMessageAsync(string messageId, string jsonMessage, System.Threading.CancellationToken cancellationToken = default)
    {
        // A non-null task from a derived class replaces the default behaviour entirely.
        var t = _SendMessageAsyncOverride(jsonMessage, cancellationToken);
        if (t != null)
        {
            return t;
        }

        // Only the first 200 characters are traced, to keep large payloads out of the log.
        var jsonMsg = jsonMessage?.Length > 200 ? jsonMessage.Substring(0, 200) + "..." : jsonMessage;
        LoggerService.Trace(nameof(InvTransport), $"SendMessageAsync: {jsonMsg}");

        // If messageId is empty, this is a notification (fire-and-forget), just send to UI
        if (string.IsNullOrEmpty(messageId))
        {
            LoggerService.Trace(nameof(InvTransport), "Sending notification message to UI");
            _NotifyAssistant(jsonMessage);
        }
        else
        {
            // Deliver the reply to the waiting request
            LoggerService.Trace(nameof(InvTransport), $"Setting reply for MessageId: {messageId}");
            // A non-empty id means this message is a reply and wakes the thread blocked in
            // WriteMessageAsync.
            InvTransport.MessageContext.SetReply(messageId, jsonMessage);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Called at start of SendMessageAsync.
    /// This allows overriding the default message sending behavior in derived classes.
    /// Override this method to handle message sending differently.
    /// If null is returned, the default behavior will be used.
    /// </summary>
    /// <param name="jsonMessage"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    protected virtual Task _SendMessageAsyncOverride(string jsonMessage, System.Threading.CancellationToken cancellationToken)
    {
        return null;
    }

    private static void _NotifyAssistant(string jsonMessage)
    {
        if (SendMessageToUI != null)
        {
            LoggerService.Trace(nameof(InvTransport), $"_NotifyAssistant message: {jsonMessage}");
            string res = SendMessageToUI(jsonMessage);
            LoggerService.Trace(nameof(InvTransport), $"_NotifyAssistant return value: {res}");
        }
    }

    public virtual void Dispose()
    {
        if (ActualTransport != null)
        {
            ActualTransport.Dispose();
            ActualTransport = null;
        }
    }
}
