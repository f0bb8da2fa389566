/*
 * Describes one leader note for JSON with only its plain and formatted text, on top of the type
 * and name taken by ObjectInfo.
 */
using Inventor;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

public class LeaderNoteInfo : ObjectInfo
{
    public LeaderNoteInfo(ObjectTypeEnum type, string name = "") : base(type, name) { }

    [JsonPropertyName("text")]
    public string? Text { get; set; }

    [JsonPropertyName("formattedText")]
    public string? FormattedText { get; set; }
}
