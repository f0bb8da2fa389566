/*
 * Describes one drawing note for JSON: its plain and formatted text, color, position,
 * justification, line spacing, stacked-text position and width scale.
 */
using Inventor;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class DrawingNoteInfo : ObjectInfo
{
    public DrawingNoteInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    /// <summary>
    /// Text and FormattedText are stored separately, so a reader can get the plain text without the
    /// formatting.
    /// </summary>
    [JsonPropertyName("text")]
    public string? Text { get; set; }

    [JsonPropertyName("formattedText")]
    public string? FormattedText { get; set; }

    [JsonPropertyName("color")]
    public string? Color { get; set; }

    /// <summary>
    /// HorizontalJustification and the other enum and double properties below are not nullable, so
    /// they are always written and default to zero or the enum's zero value if never assigned.
    /// </summary>
    [JsonPropertyName("horizontalJustification")]
    public HorizontalTextAlignmentEnum HorizontalJustification { get; set; }

    /// <summary>
    /// LineSpacing is read together with LineSpacingType, which says how the number is meant.
    /// </summary>
    [JsonPropertyName("lineSpacing")]
    public double LineSpacing { get; set; }

    [JsonPropertyName("lineSpacingType")]
    public TextLineSpacingTypeEnum LineSpacingType { get; set; }

    /// <summary>
    /// The position is held as a string; its format is whatever the code filling this object
    /// writes.
    /// </summary>
    [JsonPropertyName("position")]
    public string? Position { get; set; }

    [JsonPropertyName("stackedTextPosition")]
    public VerticalTextAlignmentEnum StackedTextPosition { get; set; }

    [JsonPropertyName("verticalJustification")]
    public VerticalTextAlignmentEnum VerticalJustification { get; set; }

    [JsonPropertyName("widthScale")]
    public double WidthScale { get; set; }
}
