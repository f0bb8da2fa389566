/*
 * Holds drawing-document settings as JSON fields: shaded-view bitmap options, cross-hatch
 * clipping, deferred updates, annotation highlighting and orphan handling, reflection environment,
 * and a nested SheetSettingsInfo for sheet colors and labels. All properties are nullable so
 * unread settings stay null.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// With no constructor, creation relies on a parameterless ObjectInfo constructor.
/// </summary>
public class DrawingSettingsInfo : ObjectInfo
{
    [JsonPropertyName("alwaysUseBitmapsForShadedViews")]
    public bool? AlwaysUseBitmapsForShadedViews { get; set; }
    [JsonPropertyName("applySpecularEffect")]
    public bool? ApplySpecularEffect { get; set; }
    /// <summary>
    /// Bitmap resolution is a string, not a number, so its text is whatever the filler writes.
    /// </summary>
    [JsonPropertyName("bitmapResolution")]
    public string? BitmapResolution { get; set; }
    [JsonPropertyName("crossHatchClipping")]
    public bool? CrossHatchClipping { get; set; }
    [JsonPropertyName("customPropertySourceFile")]
    public string? CustomPropertySourceFile { get; set; }
    [JsonPropertyName("deferUpdates")]
    public bool? DeferUpdates { get; set; }
    [JsonPropertyName("dimensionTextAlignment")]
    public string? DimensionTextAlignment { get; set; }
    [JsonPropertyName("highlightInvalidAnnotations")]
    public bool? HighlightInvalidAnnotations { get; set; }
    /// <summary>
    /// Colors in this class are strings, like the color fields in SheetSettingsInfo.
    /// </summary>
    [JsonPropertyName("invalidFeatureBasedAnnotationsColor")]
    public string? InvalidFeatureBasedAnnotationsColor { get; set; }
    [JsonPropertyName("preserveOrphanedAnnotations")]
    public bool? PreserveOrphanedAnnotations { get; set; }
    [JsonPropertyName("reflectionEnvironmentFilePath")]
    public string? ReflectionEnvironmentFilePath { get; set; }
    [JsonPropertyName("reflectionEnvironmentUseApplicationOptions")]
    public bool? ReflectionEnvironmentUseApplicationOptions { get; set; }
    /// <summary>
    /// Serialized as a nested JSON object under "sheetSettings"; it stays null unless the sheet
    /// settings were filled in.
    /// </summary>
    [JsonPropertyName("sheetSettings")]
    public SheetSettingsInfo? SheetSettings { get; set; }

}
