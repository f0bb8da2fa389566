/*
 * Plain result types that tool calls return as JSON. The JsonPropertyName attributes fix each
 * property's wire name, so renaming a C# property leaves the output unchanged, but editing an
 * attribute string changes it. Representations reports a document's factory, sheet-metal,
 * model-state and view details. UpdateMemberTableResult reports one member-table edit.
 * EditRepresentationResult totals a batch of representation edits and keeps one entry per request
 * in Results. None of these types holds logic, so every value is whatever the caller assigned
 * before serialization.
 */
using System.Collections.Concurrent;
using System.Text.Json.Serialization;
using Autodesk.Inventor.Mcp.Utilities;

namespace Autodesk.Inventor.Mcp
{
    public class Representations
    {
        [JsonPropertyName("summary")]
        public string? Summary { get; set; }

        [JsonPropertyName("documentPath")]
        public string? DocumentPath { get; set; }

        [JsonPropertyName("documentType")]
        public string? DocumentType { get; set; }

        // Factory document properties
        [JsonPropertyName("isFactory")]
        public bool IsFactory { get; set; }

        [JsonPropertyName("isMember")]
        public bool IsMember { get; set; }

        [JsonPropertyName("factoryType")]
        public string? FactoryType { get; set; }

        // Sheet metal properties
        [JsonPropertyName("isSheetMetal")]
        public bool? IsSheetMetal { get; set; }

        [JsonPropertyName("hasFlatPattern")]
        public bool? HasFlatPattern { get; set; }

        [JsonPropertyName("sheetMetalActiveState")]
        public string? SheetMetalActiveState { get; set; }

        /// <summary>
        /// The three lists start empty, so a result with nothing added serializes as an empty array
        /// rather than null.
        /// </summary>
        [JsonPropertyName("modelStates")]
        public List<ModelStateInfo> ModelStates { get; set; } = [];

        [JsonPropertyName("positionalRepresentations")]
        public List<PositionalRepresentationInfo> PositionalRepresentations { get; set; } = [];

        [JsonPropertyName("designViewRepresentations")]
        public List<DesignViewRepresentationInfo> DesignViewRepresentations { get; set; } = [];
    }

    public class UpdateMemberTableResult
    {
        [JsonPropertyName("summary")]
        public string? Summary { get; set; }

        [JsonPropertyName("documentPath")]
        public string? DocumentPath { get; set; }

        [JsonPropertyName("tableType")]
        public string? TableType { get; set; }

        /// <summary>
        /// A plain int defaults to 0 when the caller never sets it, which on the wire looks the
        /// same as an update that changed no cells.
        /// </summary>
        [JsonPropertyName("cellsUpdated")]
        public int CellsUpdated { get; set; }

        [JsonPropertyName("defaultRowSet")]
        public bool DefaultRowSet { get; set; }

        [JsonPropertyName("defaultRowName")]
        public string? DefaultRowName { get; set; }
    }

    /// <summary>
    /// Result of batch representation edit operations.
    /// </summary>
    public class EditRepresentationResult
    {
        /// <summary>
        /// Total number of edit requests processed.
        /// </summary>
        [JsonPropertyName("totalRequested")]
        public int TotalRequested { get; set; }

        /// <summary>
        /// Number of successfully applied representation edits.
        /// </summary>
        [JsonPropertyName("successCount")]
        public int SuccessCount { get; set; }

        /// <summary>
        /// Number of failed representation edits.
        /// </summary>
        [JsonPropertyName("failureCount")]
        public int FailureCount { get; set; }

        /// <summary>
        /// Per-row operation results.
        /// </summary>
        [JsonPropertyName("results")]
        public List<EditRepresentationItemResult> Results { get; set; } = [];
    }
}
