using System.Threading;
using Autodesk.ADPDesktopSDK;
using Autodesk.Inventor.McpFramework.Ext;
using Autodesk.Inventor.McpFramework;

namespace Autodesk.Inventor.AssistantAddin.Adaptors;

/// <summary>
/// Helper class for notifying Extension Manager of message events and replies.
/// </summary>
internal static class ExtensionNotifier
{
    /// <summary>
    /// Incremented atomically, so IDs stay unique across threads; the first ID is 1.
    /// </summary>
    private static long _MessageIdSeed = 0;

    /// <summary>
    /// Notifies the Extension Manager that a message was received from Assistant.
    /// The request ID is auto-generated.
    /// </summary>
    /// <param name="args">The message arguments.</param>
    internal static string? NotifyMessageReceived(JsonValue args)
    {
        // With no listener no ID is taken and null is returned, so callers must not expect a reply
        // pairing.
        if (!ExtensionManager.HasTransportListener())
        {
            return null;
        }

        string id = Interlocked.Increment(ref _MessageIdSeed).ToString();
        ExtensionManager.NotifyMessageReceived(id ,args.GetJsonString());
        return id;
    }

    /// <summary>
    /// Notifies the Extension Manager that a reply was sent back to Assistant.
    /// </summary>
    /// <param name="requestId">The request Id</param>
    /// <param name="args">The original request arguments.</param>
    /// <param name="replyArgs">The reply arguments.</param>
    internal static void NotifyMessageReply(string requestId, JsonValue args, JsonValue replyArgs)
    {
        // Replies are dropped when no listener is attached, matching the skipped receive
        // notification.
        if (!ExtensionManager.HasTransportListener())
        {
            return;
        }

        ExtensionManager.NotifyMessageReply(requestId, args.GetJsonString(), replyArgs.GetJsonString());
    }
}
