using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>The outcome of one representation edit: the representation's name, success and what happened.</summary>
public class EditRepresentationItemResult
{
    public EditRepresentationItemResult(string name, bool success, string message)
    {
        Name = name;
        Success = success;
        Message = message;
    }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("success")]
    public bool Success { get; set; }

    [JsonPropertyName("message")]
    public string Message { get; set; }
}
