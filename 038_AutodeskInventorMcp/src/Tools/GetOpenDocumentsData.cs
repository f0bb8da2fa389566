/*
 * Wraps the open-documents list under a "documents" JSON property as typed tool output.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Autodesk.Inventor.Mcp.Utilities;

namespace Autodesk.Inventor.Mcp.Tools
{
    public class GetOpenDocumentsData
    {
        [JsonPropertyName("documents")]
        public List<DocumentInfo> Documents { get; set; } = new();
    }
}
