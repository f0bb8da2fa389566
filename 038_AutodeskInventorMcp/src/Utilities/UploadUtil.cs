using System.Text.Json;
using System.Text.Json.Nodes;
using Autodesk.Inventor.McpFramework;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// Uploads a file to the assistant's current conversation. The upload is asked of the assistant's panel through
/// the framework's UI callback (the conversation the last tool call named); without a panel it fails.
/// </summary>
internal static class UploadUtil
{
    private static string? _conversationId;

    internal sealed class Outcome
    {
        public bool Success { get; set; }
        public UploadAttachment? Attachment { get; set; }
        public string? ErrorMessage { get; set; }
    }

    /// <summary>Remembers the conversation of the latest message that named one.</summary>
    public static void SetConversationId(string? conversationId)
    {
        if (!string.IsNullOrEmpty(conversationId))
        {
            _conversationId = conversationId;
        }
    }

    public static Outcome UploadFile(string fullPath, string? displayName)
    {
        var toUI = InvTransport.SendMessageToUI;
        if (toUI == null)
        {
            return new Outcome { ErrorMessage = "Upload failed: the assistant panel is not available." };
        }
        if (string.IsNullOrEmpty(_conversationId))
        {
            return new Outcome { ErrorMessage = "Upload failed: no active conversation." };
        }
        var request = new JsonObject
        {
            ["method"] = "upload_file",
            ["params"] = new JsonObject
            {
                ["conversationId"] = _conversationId,
                ["filePath"] = fullPath,
                ["displayName"] = displayName ?? Path.GetFileName(fullPath),
            },
        };
        try
        {
            string? answer = toUI(request.ToJsonString());
            var attachment = string.IsNullOrEmpty(answer) ? null : JsonSerializer.Deserialize<UploadAttachment>(answer!);
            return attachment == null
                ? new Outcome { ErrorMessage = "Upload failed." }
                : new Outcome { Success = true, Attachment = attachment };
        }
        catch (Exception ex)
        {
            return new Outcome { ErrorMessage = "Upload failed: " + ex.Message };
        }
    }
}
