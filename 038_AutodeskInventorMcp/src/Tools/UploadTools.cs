/*
 * Uploads one local file as a conversation attachment. The tool checks that the path resolves to
 * an existing file, passes the absolute path and an optional label to UploadUtil.UploadFile, and
 * wraps the returned attachment in an output/content/attachments JSON shape built from the three
 * small classes declared here. Every failure returns an error CallToolResult instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Autodesk.Inventor.McpDefinition;
using Autodesk.Inventor.Mcp.Utilities;
using ModelContextProtocol.Protocol;
using ModelContextProtocol.Server;

namespace Autodesk.Inventor.Mcp.Tools;


/// <summary>
/// Innermost level of the output JSON; the list starts empty, so the tool's collection initializer
/// adds the single attachment to it.
/// </summary>
public sealed class UploadFileAttachmentContent
{
    [JsonPropertyName("attachments")]
    public List<UploadAttachment> Attachments { get; set; } = new();
}

public sealed class UploadAttachmentsOutputItem
{
    [JsonPropertyName("content")]
    public UploadFileAttachmentContent? Content { get; set; }

    /// <summary>
    /// Defaults to "attachments", so each output item carries this type tag without the tool
    /// setting it.
    /// </summary>
    [JsonPropertyName("type")]
    public string Type { get; set; } = "attachments";
}

/// <summary>
/// Root of the serialized payload: an "output" array holding one attachments item per upload.
/// </summary>
public sealed class UploadFileStructuredRoot
{
    [JsonPropertyName("output")]
    public List<UploadAttachmentsOutputItem> Output { get; set; } = new();
}

/// <summary>
/// MCP tool that uploads a local file via the orchestrator upload flow (same as the chat upload button).
/// </summary>
[McpServerToolType]
internal sealed class UploadTools
{
    [McpServerTool(Name = "upload_file", Destructive = false, Idempotent = false, OpenWorld = true), ExcludeFromPublicMcp, Description(
        "Uploads a local file to the active AA conversation via the orchestrator upload API — same pipeline and restrictions as the manual upload button. The file must exist on disk at filePath.")]
    public static CallToolResult UploadFile(
        [Description("Absolute local path to one file.")] string filePath,
        [Description("Optional label in attachment UI; defaults to file name.")] string? displayName = null)
    {
        // Every pre-upload failure returns the same text, so a caller can't tell an empty path
        // from a missing file or an invalid path.
        if (string.IsNullOrWhiteSpace(filePath))
        {
            return UploadCallError("Upload failed: file not accessible.");
        }

        string full;
        try
        {
            // Relative paths resolve against the process's current directory; invalid path syntax
            // throws and is caught below.
            full = Path.GetFullPath(filePath.Trim());
            if (!File.Exists(full))
            {
                return UploadCallError("Upload failed: file not accessible.");
            }
        }
        catch (Exception)
        {
            return UploadCallError("Upload failed: file not accessible.");
        }

        var outcome = UploadUtil.UploadFile(full, displayName);
        // Both checks are needed because a result reporting success without an attachment would
        // otherwise serialize an empty attachments list.
        if (!outcome.Success || outcome.Attachment == null)
        {
            return UploadCallError(outcome.ErrorMessage ?? "Upload failed.");
        }

        var root = new UploadFileStructuredRoot
        {
            Output =
            {
                new UploadAttachmentsOutputItem
                {
                    Content = new UploadFileAttachmentContent
                    {
                        Attachments = { outcome.Attachment },
                    },
                },
            },
        };

        // Properties that are null, such as a missing Content, are left out of the JSON rather
        // than written as null.
        var structuredJson = JsonSerializer.Serialize(
            root,
            new JsonSerializerOptions
            {
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            });

        // The structured payload goes back as plain JSON text in a single text block.
        return new CallToolResult
        {
            IsError = false,
            Content = new List<ContentBlock>
            {
                new TextContentBlock { Text = structuredJson },
            },
        };
    }

    private static CallToolResult UploadCallError(string message)
    {
        return new CallToolResult
        {
            IsError = true,
            Content = new List<ContentBlock>
            {
                new TextContentBlock { Text = message ?? string.Empty },
            },
        };
    }
}
