/*
 * Carries the outcome of a save_document call as a plain data object whose properties serialize
 * under the camelCase names given by JsonPropertyName, while the Description attributes explain
 * each field to clients reading the tool schema. WasDirty records state before the call and Saved
 * records state after it, so the two can differ.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Tools
{
    /// <summary>
    /// Typed output for <c>save_document</c>.
    /// </summary>
    public class SaveDocumentData
    {
        [JsonPropertyName("filePath")]
        [Description("Full path of the document that was saved.")]
        public string? FilePath { get; set; }

        [JsonPropertyName("saved")]
        [Description("True when the document is persisted to its local file after the call.")]
        public bool Saved { get; set; }

        [JsonPropertyName("wasDirty")]
        [Description("Whether the document had unsaved changes before this call.")]
        public bool WasDirty { get; set; }

        [JsonPropertyName("savedAs")]
        [Description("True when the document was written to a new path via a Save As / first-time save (an outputPath was supplied).")]
        public bool SavedAs { get; set; }

        [JsonPropertyName("savedAsCopy")]
        [Description("True when a copy was written (saveCopyAs=true) and the active document kept its original path.")]
        public bool SavedAsCopy { get; set; }
    }
}
