/*
 * Holds the outcome of placing a component in an assembly, with a fixed JSON key and a Description
 * attribute on each property that explains its value to readers of the serialized result.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>
/// Result wrapper for the Place Component operation, exposing the created occurrence.
/// </summary>
public class PlacedComponentData
{
    /// <summary>
    /// The JSON key is set explicitly, so renaming the C# property leaves the serialized name
    /// unchanged.
    /// </summary>
    [JsonPropertyName("occurrenceName")]
    [Description("Name/path of the created occurrence (e.g. 'BracketA:1'). For interactive placement this is the first occurrence the user placed; it is only null if the user cancelled without placing anything.")]
    public string? OccurrenceName { get; set; }

    [JsonPropertyName("filePath")]
    [Description("Resolved path of the component file that was placed.")]
    public string? FilePath { get; set; }

    /// <summary>
    /// As a non-nullable bool, this is always serialized and reads false if it is never assigned.
    /// </summary>
    [JsonPropertyName("grounded")]
    [Description("Final grounded state of the placed occurrence, as reported by Inventor after placement. Normally false unless grounding was explicitly requested, but may be true when Inventor auto-grounds the first occurrence placed in an assembly.")]
    public bool Grounded { get; set; }

    /// <summary>
    /// Being a plain string, this carries status text rather than an enum value.
    /// </summary>
    [JsonPropertyName("positionMode")]
    [Description("How the occurrence was actually positioned, as a human-readable status ('Origin' for an auto-drop at the model origin, or 'Interactive' when the interactive Place Component command was launched for the user). This is descriptive text, not the positionMode input enum.")]
    public string? PositionMode { get; set; }
}
