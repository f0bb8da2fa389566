/*
 * Lists the external rule directories before and after an action as JSON under fixed snake_case
 * keys.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>The external rule directories before and after a change.</summary>
public class ManageDirectoriesResult
{
    [JsonPropertyName("action")]
    public string Action { get; set; }

    [JsonPropertyName("directory")]
    public string Directory { get; set; }

    /// <summary>
    /// Changed is stored on its own; nothing here computes it by comparing Before with After.
    /// </summary>
    [JsonPropertyName("changed")]
    public bool Changed { get; set; }

    [JsonPropertyName("before")]
    public List<string> Before { get; set; }

    [JsonPropertyName("after")]
    public List<string> After { get; set; }
}
