/*
 * Holds sheet display settings for JSON: the sheet label and the colors for the sheet, its outline
 * and entity highlighting and selection. It is used as the nested sheetSettings of
 * DrawingSettingsInfo.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// With no constructor, creation relies on a parameterless ObjectInfo constructor.
/// </summary>
public class SheetSettingsInfo : ObjectInfo
{
    [JsonPropertyName("sheetLabel")]
    public string? SheetLabel { get; set; }

    /// <summary>
    /// Colors are strings, so their format is whatever the filler writes.
    /// </summary>
    [JsonPropertyName("sheetColor")]
    public string? SheetColor { get; set; }

    [JsonPropertyName("sheetOutlineColor")]
    public string? SheetOutlineColor { get; set; }
    
    [JsonPropertyName("sheetEntityHighlightColor")]
    public string? SheetEntityHighlightColor { get; set; }
    
    [JsonPropertyName("sheetEntitySelectionColor")]
    public string? SheetEntitySelectionColor { get; set; }
}
