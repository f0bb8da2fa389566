/*
 * Describes one sketch text box for JSON: its plain and formatted text, the name of any sketch
 * block that holds it, and its style name.
 */
using Inventor;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class TextBoxInfo : ObjectInfo
{
    public TextBoxInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("text")]
    public string? Text { get; set; }

    [JsonPropertyName("formattedText")]
    public string? FormattedText { get; set; }

    /// <summary>
    /// Stays null when the text box is not inside a sketch block or the name was not read.
    /// </summary>
    [JsonPropertyName("containingSketchBlockName")]
    public string? ContainingSketchBlockName { get; set; }

    [JsonPropertyName("styleName")]
    public string? StyleName { get; set; }
}
